/*
 * Gets the device's Firebase push token, asks for the notification permission, and registers the
 * token with the app's server through the injected push service. The token is read from the
 * Firebase plugin after initializing it without a reset. Unregistering initializes it again with a
 * reset.
 */
using System.Threading.Tasks;
using Android.App;
using Plugin.FirebasePushNotification;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Droid.CustomPermissions;
using Xamarin.Essentials;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// The device's push token from Firebase, and its registration with the app's server.
    /// </summary>
    public class DroidPushNotificationService : IPushNotificationService
    {
        private readonly IDevicePushService _devicePushService;

        public DroidPushNotificationService(IDevicePushService devicePushService)
        {
            _devicePushService = devicePushService;
        }

        public string DevicePushToken => CrossFirebasePushNotification.Current.Token;

        public async Task RegisterAppForRemoteNotification()
        {
            // Prompts for the notification permission before the token is registered; the result
            // does not gate registration.
            await Permissions.RequestAsync<PushNotificationPermission>();
            var token = await GetTokenAsync();
            // An empty or null token is not sent to the server.
            if (!string.IsNullOrEmpty(token))
            {
                await _devicePushService.RegisterDeviceForPushNotifications(token);
            }
        }

        /// <summary>
        /// Drops the device's token: Firebase issues a new one, which reaches the server with the next registration.
        /// </summary>
        public Task UnregisterDevice()
        {
            FirebasePushNotificationManager.Initialize(Application.Context, true);
            return Task.CompletedTask;
        }

        public async Task<bool> PushNotificationsEnabled()
        {
            return await Permissions.CheckStatusAsync<PushNotificationPermission>() == PermissionStatus.Granted;
        }

        public Task<string> GetTokenAsync()
        {
            // false keeps the current token instead of resetting it, unlike UnregisterDevice.
            FirebasePushNotificationManager.Initialize(Application.Context, false);
            return Task.FromResult(DevicePushToken);
        }
    }
}
