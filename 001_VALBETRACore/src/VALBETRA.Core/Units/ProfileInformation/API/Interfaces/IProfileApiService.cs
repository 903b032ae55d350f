using System.Threading.Tasks;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// ProfileSerice
    /// </summary>
    public interface IProfileApiService
    {
        /// <summary>
        /// Gets user profile
        /// </summary>
        /// <returns>Return profile or error information</returns>
        Task<TryApiResult<Profile>> GetProfile();

        /// <summary>
        /// Updates the profile by phone number
        /// </summary>
        /// <param name="profile">Profile without a photo</param>
        /// <returns>Status code</returns>
        Task<TryApiResult<ResponseStatus>> UpdateProfile(Profile profile);

        /// <summary>
        /// Deletes the profile
        /// </summary>
        /// <returns>Status code</returns>
        Task<TryApiResult<ResponseStatus>> DeleteAccount();
    }
}
