/*
 * Handles push-token calls through two REST services. Registration goes through the private
 * service to the notifications API, while token validation and test sends go through the public
 * service to URIs taken from SettingUriService. Each of the two public calls builds a one-entry
 * header dictionary keyed by SettingUriService.SecureHeader, holding a fixed value written in the
 * code, and passes it with its request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.DTO.PushNotifications;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Authorization.API.Implementation
{
    internal class DevicePushApiService : IDevicePushApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;
        private readonly IPublicRestApiService _publicRestApiService;

        public DevicePushApiService(IPrivateRestApiService privateRestAttemptService,
            IPublicRestApiService publicRestApiService)
        {
            _privateRestApiService = privateRestAttemptService;
            _publicRestApiService = publicRestApiService;
        }

        /// <summary>
        /// The private service gets no headers here, and the body type is inferred from the
        /// RegisterDeviceData argument.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> RegisterDeviceForPushNotification(string pushToken) =>
            _privateRestApiService.TryPostAsync(
                new RegisterDeviceData(
                    pushToken),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, DevicePushApiCommand.RegisterDevice));

        public Task<TryApiResult<object>> CheckPushTokenValidation(string pushToken)
        {
            // A new dictionary is built on each call, so the two public methods share no header
            // state.
            var headers = new Dictionary<string, string>
            {
                {SettingUriService.SecureHeader, "key=<PUSH_SERVER_KEY>"}
            };

            // string.Format places the token into PushTokenValidationUri, so the token appears in
            // the URL only if that URI holds a {0} placeholder.
            return _publicRestApiService.TryGetAsync<object>(
                string.Format(SettingUriService.PushTokenValidationUri, pushToken), headers);
        }
        
        public Task<TryApiResult<SendTestPushResponse>> SendTestPushNotification(string pushToken)
        {
            var headers = new Dictionary<string, string>
            {
                {SettingUriService.SecureHeader, "key=<PUSH_SERVER_KEY>"}
            };

            // Posts a SendTestPushRequest built from the token to the fixed TestPushTokenUri, not
            // to a URL from ServerUrlFactory.
            return _publicRestApiService.TryPostAsync<SendTestPushRequest, SendTestPushResponse>(
                new SendTestPushRequest(pushToken), SettingUriService.TestPushTokenUri, headers);
        }
    }
}
