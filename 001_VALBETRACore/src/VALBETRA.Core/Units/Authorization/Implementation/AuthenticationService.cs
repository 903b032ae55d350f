/*
 * Wraps the authorization API for a phone-based sign-in flow, adding the platform's unique device
 * id to every call. CheckPhoneNumber, CheckConfirmationCodeCode and CheckCallStatus pass the API
 * result straight back. GetConfirmationCode and Login reduce the result to a success flag plus a
 * string. Login is the only method that changes shared state. It stores the timeless token and the
 * authorized flag, then checks for a required critical update, and stores the session's temporary
 * token only when no such update is needed.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Resources;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Authorization.DTO;

namespace VALBETRA.Core.Units.Authorization.Implementation
{
    internal class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Authorization API client that every method here delegates to.
        /// </summary>
        private readonly IAuthorizationApiService _authorizationApiService;
        private readonly ITimelessTokenService _timelessTokenService;
        private readonly IAuthorizationService _authorizationService;
        private readonly ISessionService _sessionService;
        private readonly IPlatformService _platformService;
        private readonly IApplicationUpdateService _applicationUpdateService;

        public AuthenticationService(
            IAuthorizationApiService authorizationApiService,
            ITimelessTokenService timelessTokenService,
            IAuthorizationService authorizationService,
            ISessionService sessionService,
            IPlatformService platformService,
            IApplicationUpdateService applicationUpdateService)
        {
            _authorizationApiService = authorizationApiService;
            _timelessTokenService = timelessTokenService;
            _authorizationService = authorizationService;
            _sessionService = sessionService;
            _platformService = platformService;
            _applicationUpdateService = applicationUpdateService;
        }

        public async Task<TryApiResult<CheckPhoneNumberResponse>> CheckPhoneNumber(string phone)
        {
            return await _authorizationApiService.CheckPhoneNumber(phone, _platformService.UniqueDeviceId);
        }

        /// <summary>
        /// Both outcomes carry the API's ErrorKey as the string, so callers tell success from
        /// failure only by the flag; the method never returns a code value.
        /// </summary>
        public async Task<TryResult<string>> GetConfirmationCode(ConfirmationType confirmationType, string phone)
        {
            var checkNumberResult = await _authorizationApiService.GetConfirmationCode(confirmationType, phone, _platformService.UniqueDeviceId);

            if (!checkNumberResult.OperationSucceeded)
            {
                return TryResult.Create<string>(false, checkNumberResult.ErrorKey);
            }

            return TryResult.Create<string>(true, checkNumberResult.ErrorKey);
        }

        public async Task<TryApiResult<CheckSmsCodeResponse>> CheckConfirmationCodeCode(string phone, string code)
        {
            return await _authorizationApiService.CheckConfirmationCode(code, phone, _platformService.UniqueDeviceId);
        }

        /// <summary>
        /// code, firstName and lastName default to null and are placed in the login data as given,
        /// so a caller can omit them.
        /// </summary>
        public async Task<TryResult<string>> Login(string phone, string password, string code = null, string firstName = null, string lastName = null)
        {
            var loginData = new LoginData
            {
                ClientId = _platformService.ClientId,
                ClientType = _platformService.ClientType,
                DeviceId = _platformService.UniqueDeviceId,
                Login = phone,
                Password = password,
                FirstName = firstName,
                LastName = lastName,
                Code = code
            };

            var operationResult = await _authorizationApiService.Login(loginData);

            // On an API failure nothing is stored, and the error key is returned.
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create<string>(false, operationResult.ErrorKey);
            }

            // These two writes happen before the update check, so they stay in place even when the
            // check below makes Login report failure.
            _timelessTokenService.TimelessToken = new JWToken(operationResult.Result.TimelessToken);
            _authorizationService.IsAutorized = true;

            // If a critical update is required, Login returns failure with an empty string instead
            // of an error key, and TempToken is left unset.
            if(await _applicationUpdateService.NeedCriticalVersionUpdate(operationResult.Result.CriticalVersion))
            {
                return TryResult.Create<string>(false, string.Empty);
            }

            // TempToken is set only after the update check passes.
            _sessionService.TempToken = new JWToken(operationResult.Result.Token);

            // On success the string is the server's CriticalVersion, not an error key.
            return TryResult.Create<string>(true, operationResult.Result.CriticalVersion);
        }

        public async Task<TryApiResult<CallStatusData>> CheckCallStatus(string phone)
        {
            return await _authorizationApiService.CheckCallStatus(phone, _platformService.UniqueDeviceId);
        }
    }
}
