/*
 * Declares the runtime permission for posting notifications: POST_NOTIFICATIONS on Tiramisu and
 * newer, and an empty list on older versions, so nothing is requested there.
 */
using Android.OS;
using static Xamarin.Essentials.Permissions;

namespace VALBETRA.Droid.CustomPermissions;

public class PushNotificationPermission : BasePlatformPermission {
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions {
        get {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) {
                return new[] { (Android.Manifest.Permission.PostNotifications,  true) };
            }

            return new(string androidPermission, bool isRuntime)[] { };
        }
    }
}
