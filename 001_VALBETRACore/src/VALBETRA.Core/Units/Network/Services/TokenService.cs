/*
 * Provides the short-lived access token, stored as TempToken in the session service, and gets a
 * new one by exchanging the timeless token through the token API. A semaphore serializes
 * refreshes, so concurrent callers share one API request. A successful refresh replaces both
 * tokens. A missing timeless token or an invalid_refresh_token error triggers auto-logout.
 * RefreshAccessToken drops the cached access token so that the next RefreshToken call asks the API
 * again.
 */
namespace VALBETRA.Core.Units.Network.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using VALBETRA.Core.Common.Interfaces;
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.PlatformAbstractions;
    using VALBETRA.Core.Units.Authorization.API.Interfaces;
    using VALBETRA.Core.Units.Network.Interfaces;
    using VALBETRA.Core.Units.Network.Models;
    using Microsoft.Extensions.Logging;
    using MvvmCross;

    internal class TokenService : ITokenService
    {
        private readonly ITimelessTokenService _timelessTokenService;
        private readonly ISessionService _sessionService;
        private readonly ITokenApiService _tokenApiService;
        private readonly IPlatformService _platformService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IApplicationUpdateService _applicationUpdateService;
        /// <summary>
        /// Starts with one free slot, so only one refresh or clear runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);

        public TokenService(
            ITimelessTokenService timelessTokenService,
            ISessionService sessionService,
            ITokenApiService tokenApiService,
            IPlatformService platformService,
            IInternalNotificationHubService internalNotificationHubService,
            IApplicationUpdateService applicationUpdateService)
        {
            _timelessTokenService = timelessTokenService;
            _sessionService = sessionService;
            _tokenApiService = tokenApiService;
            _platformService = platformService;
            _internalNotificationHubService = internalNotificationHubService;
            _applicationUpdateService = applicationUpdateService;
        }

        public JWToken JWToken
        {
            get => _sessionService.TempToken;
            private set => _sessionService.TempToken = value;
        }

        public async Task<TryResult<JWToken>> RefreshToken()
        {
            // A caller that waited here re-checks JWToken after getting the slot, so it receives
            // the token fetched by the caller before it.
            await _blocker.WaitAsync();

            try
            {
                if (JWToken != null)
                {
                    return TryResult.Create(true, JWToken);
                }

                return await RefreshTokenInternal();
            }
            catch (Exception exception)
            {
                // Any exception is logged as critical and returned as an unsuccessful result, so
                // callers see a failure instead of an exception.
                Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<TokenService>>().LogCritical(exception, nameof(RefreshToken));
                return TryResult.Unsucceed<JWToken>();
            }
            finally
            {
                _blocker.Release();
            }
        }

        private async Task<TryResult<JWToken>> RefreshTokenInternal()
        {
            // With no timeless token there is nothing to exchange, so the user is logged out and
            // the API is not called.
            if (_timelessTokenService.TimelessToken == null)
            {
                _internalNotificationHubService.AutoLogout();
                return TryResult.Unsucceed<JWToken>();
            }

            var res = await _tokenApiService
                                .RefreshToken(
                                    _timelessTokenService.TimelessToken.Token,
                                    _platformService.ClientId,
                                    _platformService.ClientType,
                                    _platformService.UniqueDeviceId)
                                .ConfigureAwait(false);

            if (!res.OperationSucceeded)
            {
                // Only this error key logs the user out and discards the timeless token; other
                // failures keep it so a later attempt can retry.
                if (res.ErrorKey == "invalid_refresh_token")
                {
                    _internalNotificationHubService.AutoLogout();
                    _timelessTokenService.TimelessToken = null;
                }

                return TryResult.Unsucceed<JWToken>();
            }

            // When a critical update is required the refresh counts as failed and neither token is
            // stored, so the socket stays closed.
            if (await _applicationUpdateService.NeedCriticalVersionUpdate(res.Result.CriticalVersion))
            {
                return TryResult.Unsucceed<JWToken>();
            }

            JWToken = new JWToken(res.Result.Token);
            // The server returns a new timeless token with each refresh, and the setter persists
            // it.
            _timelessTokenService.TimelessToken = new JWToken(res.Result.TimelessToken);

            return TryResult.Create(true, JWToken);
        }

        /// <summary>
        /// Takes the semaphore so the cached token is not cleared while a refresh is running.
        /// </summary>
        public async Task RefreshAccessToken()
        {
            await _blocker.WaitAsync();
            JWToken = null;
            _blocker.Release();
        }

        /// <summary>
        /// Resets the session and removes the persisted timeless token, so the next refresh logs
        /// the user out.
        /// </summary>
        public void Clean()
        {
            _sessionService.Reset();
            _timelessTokenService.TimelessToken = null;
        }
    }
}
