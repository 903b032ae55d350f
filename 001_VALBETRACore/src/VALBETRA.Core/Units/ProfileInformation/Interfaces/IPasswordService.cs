using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.ProfileInformation.Interfaces
{
    /// <summary>
    /// Both methods do more than the API call. Per their summaries they also save the returned
    /// tokens and clear the database, so local data should be expected to be gone afterwards.
    /// </summary>
    public interface IPasswordService
    {
        /// <summary>
        ///     Changes the user password by calling the apt function,
        ///     saving the tokens, clearing the database
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns>Error Code or Empty String</returns>
        Task<TryResult<string>> ChangePassword(string oldPassword, string newPassword);
        
        /// <summary>
        ///     Changes the user password by calling the respective function,
        ///     saving the tokens, clearing the database
        /// </summary>
        /// <param name="smsCode"></param>
        /// <param name="newPassword"></param>
        /// <param name="operationId"></param>
        /// <returns></returns>
        Task<TryResult<string>> ForgotPassword(string smsCode, string newPassword, string operationId);
    }
}
