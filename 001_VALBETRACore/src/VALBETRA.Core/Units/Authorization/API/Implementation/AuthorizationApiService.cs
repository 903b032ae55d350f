/*
 * Wraps the public REST service for the authorization API. Each method builds its URL with
 * ServerUrlFactory.CreatePublicRestUrl from ApiType.Authorization, a command and any path values,
 * then returns the service's TryApiResult task without awaiting it. The GET calls send headers
 * built from the device id, while Login posts its LoginData as the body. This class adds no retry,
 * caching or error handling of its own.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Authorization.API.Implementation
{
    internal class AuthorizationApiService : IAuthorizationApiService
    {
        private readonly IPublicRestApiService _restAttemptService;

        public AuthorizationApiService(IPublicRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }

        /// <summary>
        /// The phone is the only path value, and it follows the command.
        /// </summary>
        public Task<TryApiResult<CheckPhoneNumberResponse>> CheckPhoneNumber(string phone, string deviceId) =>
            _restAttemptService.TryGetAsync<CheckPhoneNumberResponse>(
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization, AuthorizationApiCommand.CheckPhoneNumber,
                    phone),
                ServerHeaderExtensions.GetAuthorizationHeaders(deviceId));

        /// <summary>
        /// The path values go in as the code and then the phone; swapping them sends a different
        /// URL.
        /// </summary>
        public Task<TryApiResult<CheckSmsCodeResponse>> CheckConfirmationCode(string code, string phone,
            string deviceId) =>
            _restAttemptService.TryGetAsync<CheckSmsCodeResponse>(
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization,
                    AuthorizationApiCommand.CheckConfirmationCode,
                    code, phone), ServerHeaderExtensions.GetAuthorizationHeaders(deviceId));

        /// <summary>
        /// The enum enters the URL by its ToString name, so renaming a ConfirmationType member
        /// changes the request path. The response body is read as a plain object.
        /// </summary>
        public Task<TryApiResult<object>> GetConfirmationCode(ConfirmationType confirmationType, string phone,
            string deviceId) =>
            _restAttemptService.TryGetAsync<object>(
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization,
                    AuthorizationApiCommand.GetConfirmationCode,
                    confirmationType.ToString(), phone), ServerHeaderExtensions.GetAuthorizationHeaders(deviceId));

        /// <summary>
        /// Headers come from the DeviceId inside loginData, so a null loginData throws before any
        /// request is made.
        /// </summary>
        public Task<TryApiResult<AuthorizationResponse>> Login(LoginData loginData) =>
            _restAttemptService.TryPostAsync<LoginData, AuthorizationResponse>(loginData,
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization, AuthorizationApiCommand.Login),
                loginData.DeviceId.GetAuthorizationHeaders());

        public Task<TryApiResult<CallStatusData>> CheckCallStatus(string phone, string deviceId) =>
            _restAttemptService.TryGetAsync<CallStatusData>(ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization,
                AuthorizationApiCommand.CheckCallStatus, phone), ServerHeaderExtensions.GetAuthorizationHeaders(deviceId));
    }
}
