using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// Only a ResponseStatus comes back, and the caller interprets the status code itself.
    /// </summary>
    public interface IFeedbackApiService
    {
        /// <summary>
        /// Sends feedback to the server
        /// </summary>
        /// <param name="messageText">Feedback</param>
        /// <returns>Return the status code and process it elsewhere</returns>
        System.Threading.Tasks.Task<TryApiResult<ResponseStatus>> AddFeedbackRequest(string messageText);
    }
}
