namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// The state is read-only to callers. The only write is SkipCurrentVersion, which the sync
    /// service calls when the user declines the current new version.
    /// </summary>
    public interface IVersionsService
    {
        /// <summary>
        /// Used to determine if the version has changed in the last session
        /// </summary>
        public bool HasNewVersion { get; }
        
        /// <summary>
        /// Is the version current, used to determine if it needs to be updated
        /// </summary>
        public bool IsCurrentVersionLatest { get; }
        
        /// <summary>
        /// Used to check if a version is new
        /// </summary>
        /// <param name="version">The version to check</param>
        /// <returns>Whether or it is a newer version</returns>
        public bool IsNewVersion(string version);

        /// <summary>
        /// Used by the sync service to let the service know the user skipped the current new version,
        /// and does not want to update
        /// </summary>
        public void SkipCurrentVersion();
    }
}
