using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// Profile has only a getter here, so callers change it through SyncProfile, UpdateProfile and
    /// the photo methods. Per the summaries, the string results are an empty line on success and an
    /// error code otherwise. LogOut also clears user and profile data from the database.
    /// </summary>
    public interface IProfileService
    {
        /// <summary>
        /// User Profile
        /// </summary>
        public Profile Profile { get; }

        /// <summary>
        /// Syncs the user's profile with the server
        /// </summary>
        /// <returns>Was the synchronization successful</returns>
        Task<bool> SyncProfile();

        /// <summary>
        /// Changes profile
        /// </summary>
        /// <param name="profile">New profile</param>
        /// <returns>Request result, empty line or error code</returns>
        Task<TryResult<string>> UpdateProfile(Profile profile);

        /// <summary>
        /// Sets the user's photo on the server, and also saves it in the persistent storage of the local database
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>Request result, empty line or error code</returns>
        Task<TryResult<string>> UpdatePhoto(string filePath);

        /// <summary>
        /// Removes the user photo from the server file, from the photo storage and removes it from the internal database
        /// </summary>
        /// <returns>Request result, empty line or error code</returns>
        Task<TryResult<string>> RemovePhoto();

        /// <summary>
        /// Clears demo account data
        /// </summary>
        void HideDemo();

        /// <summary>
        /// Performs a logout operation, clears user and profile data from the database
        /// </summary>
        void LogOut();
    }
}
