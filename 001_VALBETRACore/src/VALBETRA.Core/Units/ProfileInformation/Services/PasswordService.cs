/*
 * Changes or resets a password through the password API and applies the tokens from the
 * authorization response. Both methods follow the same steps: call the server, and on failure stop
 * with the error key. Otherwise store the timeless token and check whether the returned critical
 * version forces an app update. Only if no update is needed, store the temporary session token. A
 * successful result carries the critical version string instead of an error key.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class PasswordService : IPasswordService
    {
        private readonly IPasswordApiService _passwordApiService;
        private readonly ITimelessTokenService _timelessTokenService;
        private readonly ISessionService _sessionService;
        private readonly IApplicationUpdateService _applicationUpdateService;
        public PasswordService(IPasswordApiService passwordApiService, ITimelessTokenService timelessTokenService, ISessionService sessionService, IApplicationUpdateService applicationUpdateService)
        {
            _passwordApiService = passwordApiService;
            _timelessTokenService = timelessTokenService;
            _sessionService = sessionService;
            _applicationUpdateService = applicationUpdateService;
        }

        public async Task<TryResult<string>> ChangePassword(string oldPassword, string newPassword)
        {
            TryApiResult<AuthorizationResponse> operationResult = await _passwordApiService.ChangePassword(oldPassword, newPassword);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // The timeless token is stored before the version check, so it is kept even when the
            // update check below ends the flow.
            _timelessTokenService.TimelessToken = new JWToken(operationResult.Result.TimelessToken);

            // When an update is required, the caller gets a failure with an empty string, which
            // sets it apart from a server error that has a key. In that case no temporary token is
            // set.
            if (await _applicationUpdateService.NeedCriticalVersionUpdate(operationResult.Result.CriticalVersion))
            {
                return TryResult.Create(false, string.Empty);
            }

            _sessionService.TempToken = new JWToken(operationResult.Result.Token);

            return TryResult.Create(true, operationResult.Result.CriticalVersion);
        }

        public async Task<TryResult<string>> ForgotPassword(string smsCode, string newPassword, string operationId)
        {
            TryApiResult<AuthorizationResponse> operationResult = await _passwordApiService.ForgotPassword(smsCode, newPassword, operationId);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _timelessTokenService.TimelessToken = new JWToken(operationResult.Result.TimelessToken);

            // Same update check as in ChangePassword, with the same empty-string failure result.
            if(await _applicationUpdateService.NeedCriticalVersionUpdate(operationResult.Result.CriticalVersion))
            {
                return TryResult.Create(false, string.Empty);
            }

            _sessionService.TempToken = new JWToken(operationResult.Result.Token);

            return TryResult.Create(true,operationResult.Result.CriticalVersion);
        }
    }
}
