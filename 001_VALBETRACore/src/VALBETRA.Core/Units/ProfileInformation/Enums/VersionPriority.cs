namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    /// <summary>
    /// Declared from least to most urgent, with values 0 to 3. Keep this order if the values are
    /// compared.
    /// </summary>
    public enum VersionPriority
    {
        /// <summary>
        /// Minor priority, an update is not required
        /// </summary>
        TRIVIAL,
        /// <summary>
        /// medium priority update recommended
        /// </summary>
        MINOR,
        /// <summary>
        /// Mandatory update
        /// </summary>
        MAJOR,
        /// <summary>
        /// Critical Update
        /// </summary>
        CRITICAL
    }
}
