/*
 * App-level sign-in steps on a phone number: check it, request and verify a confirmation code,
 * poll call status and log in. Unlike IAuthorizationApiService, these calls take no device id.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.Units.Authorization.Interfaces
{
    public interface IAuthenticationService
    {
        Task<TryApiResult<CheckPhoneNumberResponse>> CheckPhoneNumber(string phone);
        Task<TryResult<string>> GetConfirmationCode(ConfirmationType confirmationType, string phone);
        Task<TryApiResult<CheckSmsCodeResponse>> CheckConfirmationCodeCode(string phone, string code);
        /// <summary>
        /// The code and both names are optional and default to null.
        /// </summary>
        Task<TryResult<string>> Login(string phone, string password, string code = null, string firstName = null, string lastName = null);
        Task<TryApiResult<CallStatusData>> CheckCallStatus(string phone);
    }
}
