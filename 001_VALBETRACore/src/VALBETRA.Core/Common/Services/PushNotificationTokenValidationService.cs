/*
 * Keeps the device's push token usable by checking it against a backend device service and, when
 * the token is invalid, unregistering and re-registering the app to get a fresh one.
 * ValidatePushNotificationToken is a throttled check. It stores its last successful time through
 * the settings service, so the weekly limit survives restarts. CheckPushNotifications is an
 * on-demand test that also registers the token and sends a test message, then returns a success
 * flag with a message key. Both return early when push notifications are disabled.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.Common.Services
{
    public class PushNotificationTokenValidationService : IPushNotificationTokenValidationService
    {
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IDevicePushService _devicePushService;
        private readonly ISettingsBaseService _settingsBaseService;

        /// <summary>
        /// In-memory copy of the stored time of the last successful check; write it through
        /// LastCheckDate so the settings copy stays in step.
        /// </summary>
        private DateTime _lastCheckDate;

        public PushNotificationTokenValidationService(
            IPushNotificationService pushNotificationService,
            ISettingsBaseService settingsBaseService,
            IDevicePushService devicePushService)
        {
            _pushNotificationService = pushNotificationService;
            _settingsBaseService = settingsBaseService;
            _devicePushService = devicePushService;

            // If nothing is stored yet, the default DateTime comes back, so the seven-day gate is
            // open on the first validation.
            _lastCheckDate = _settingsBaseService.Get(default(DateTime), nameof(LastCheckDate));
        }

        public DateTime LastCheckDate
        {
            get => _lastCheckDate;
            set
            {
                _lastCheckDate = value;
                _settingsBaseService.Set(_lastCheckDate, nameof(LastCheckDate));
            }
        }

        public async Task ValidatePushNotificationToken()
        {
            var enabled = await _pushNotificationService.PushNotificationsEnabled();
            if (!enabled)
            {
                return;
            }

            // Do not check more than once a week
            if (DateTime.Now - LastCheckDate < TimeSpan.FromDays(7))
            {
                return;
            }

            var currentToken = _pushNotificationService.DevicePushToken;

            var result = await _devicePushService.IsPushTokenValid(currentToken);
            // A failed lookup leaves LastCheckDate untouched, so the next call tries again instead
            // of waiting a week.
            if (!result.OperationSucceeded)
            {
                return;
            }

            // Token is valid
            if (result.Result)
            {
                LastCheckDate = DateTime.Now;
                return;
            }

            // Unregister if possible
            await _pushNotificationService.UnregisterDevice();

            // Wait a little bit
            await Task.Delay(TimeSpan.FromSeconds(5));

            // Register app again to get newest token
            await _pushNotificationService.RegisterAppForRemoteNotification();

            // Validate new token
            currentToken = _pushNotificationService.DevicePushToken;

            result = await _devicePushService.IsPushTokenValid(currentToken);
            if (!result.OperationSucceeded)
            {
                return;
            }

            // Only a token confirmed valid advances LastCheckDate; if the new token is still
            // invalid, the date stays old and the next call repeats the re-registration.
            if (result.Result)
            {
                LastCheckDate = DateTime.Now;
            }
        }

        public async Task<TryResult<string>> CheckPushNotifications()
        {
            var enabled = await _pushNotificationService.PushNotificationsEnabled();
            if (!enabled)
            {
                return TryResult.Create(false, "PushNotifications.Test.NotificationsDisabled");
            }

            var token = _pushNotificationService.DevicePushToken;

            var isPushTokenValid = await _devicePushService.IsPushTokenValid(token);
            // This branch depends only on whether the validity lookup succeeded, not on the
            // validity value itself; a failed test message falls through to the re-registration
            // path below.
            if (isPushTokenValid.OperationSucceeded)
            {
                var registerResult = await _devicePushService.RegisterDeviceForPushNotifications(token);
                if (!registerResult.OperationSucceeded)
                {
                    return TryResult.Create(false, "PushNotifications.Test.Error");
                }

                var testMessageResult = await _devicePushService.SendTestMessage(token);
                if (testMessageResult.OperationSucceeded)
                {
                    return TryResult.Create(true, string.Empty);
                }
            }

            // Try to register device again
            await _pushNotificationService.UnregisterDevice();

            // Wait a little bit
            await Task.Delay(TimeSpan.FromSeconds(3));

            // Register app again to get newest token
            await _pushNotificationService.RegisterAppForRemoteNotification();

            token = _pushNotificationService.DevicePushToken;
            // If the cached token is still null or empty after re-registering, the token is
            // fetched from the push service directly.
            if (string.IsNullOrEmpty(token))
            {
                token = await _pushNotificationService.GetTokenAsync();
            }

            isPushTokenValid = await _devicePushService.IsPushTokenValid(token);
            if (isPushTokenValid.OperationSucceeded)
            {
                var registerResult = await _devicePushService.RegisterDeviceForPushNotifications(token);
                if (!registerResult.OperationSucceeded)
                {
                    return TryResult.Create(false, "PushNotifications.Test.Error");
                }

                var testMessageResult = await _devicePushService.SendTestMessage(token);
                if (testMessageResult.OperationSucceeded)
                {
                    return TryResult.Create(true, string.Empty);
                }
            }

            // Reached when the second validity lookup fails or the second test message fails.
            return TryResult.Create(false, "PushNotifications.Test.Error");
        }
    }
}
