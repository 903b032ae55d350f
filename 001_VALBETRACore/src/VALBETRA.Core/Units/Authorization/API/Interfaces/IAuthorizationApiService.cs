/*
 * Server calls for phone sign-in: check a number, request and verify a confirmation code, poll
 * call status and log in. Every call except Login passes a device id alongside the phone number.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.Units.Authorization.API.Interfaces
{
    public interface IAuthorizationApiService
    {
        Task<TryApiResult<CheckPhoneNumberResponse>> CheckPhoneNumber(string phone, string deviceId);

        /// <summary>
        /// Here the code comes before the phone number.
        /// </summary>
        Task<TryApiResult<CheckSmsCodeResponse>> CheckConfirmationCode(string code, string phone, string deviceId);

        Task<TryApiResult<object>> GetConfirmationCode(ConfirmationType confirmationType, string phone,
            string deviceId);

        Task<TryApiResult<AuthorizationResponse>> Login(LoginData loginData);
        Task<TryApiResult<CallStatusData>> CheckCallStatus(string phone, string deviceId);
    }
}
