/*
 * The device's push registration: its token, registering and unregistering, and whether pushes are
 * enabled.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IPushNotificationService
    {
        string DevicePushToken { get; }

        Task RegisterAppForRemoteNotification();

        Task UnregisterDevice();

        Task<bool> PushNotificationsEnabled();

        Task<string> GetTokenAsync();
    }
}
