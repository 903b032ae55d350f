using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.DTO;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// Both the change and the reset return AuthorizationResponse, so a password change yields new
    /// authorization data. A reset takes two calls: ForgotPasswordRequest starts the SMS step, then
    /// ForgotPassword sends the code, the new password and the operationId.
    /// </summary>
    public interface IPasswordApiService
    {
        /// <summary>
        ///     Changes user password
        /// </summary>
        /// <param name="oldPassword">Current password</param>
        /// <param name="newPassword">New password</param>
        /// <returns>Error code and data object</returns>
        Task<TryApiResult<AuthorizationResponse>> ChangePassword(string oldPassword, string newPassword);
    
        /// <summary>
        ///     Request for password recovery
        /// </summary>
        /// <returns>SMS code sending confirmation</returns>
        Task<TryApiResult<OperationData>> ForgotPasswordRequest();
        
        /// <summary>
        ///     Request for password recovery
        /// </summary>
        /// <param name="smsCode"></param>
        /// <param name="newPassword"></param>
        /// <param name="operationId"></param>
        /// <returns>Error code and data object</returns>
        Task<TryApiResult<AuthorizationResponse>> ForgotPassword(string smsCode, string newPassword,
            string operationId);
    }
}
