using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// GetPrivacy returns the full list, while ChangePrivacy sends one Privacy entry per call.
    /// </summary>
    public interface IPrivacyApiService
    {
        /// <summary>
        /// Receives privacy settings from the server
        /// </summary>
        /// <returns>Result of a request to the server</returns>
        Task<TryApiResult<List<Privacy>>> GetPrivacy();

        /// <summary>
        /// Changes the privacy settings of the desired category
        /// </summary>
        /// <param name="privacy">Privacy data</param>
        /// <returns>The result of sending a request</returns>
        Task<TryApiResult<ResponseStatus>> ChangePrivacy(Privacy privacy);
    }
}
