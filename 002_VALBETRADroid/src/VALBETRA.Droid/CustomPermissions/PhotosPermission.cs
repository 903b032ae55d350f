/*
 * Tells Xamarin.Essentials which runtime permission reading photos needs: READ_MEDIA_IMAGES on
 * Tiramisu and newer, and READ_EXTERNAL_STORAGE on older versions.
 */
using Android.OS;
using static Xamarin.Essentials.Permissions;

namespace VALBETRA.Droid.CustomPermissions;

public class PhotosPermission : BasePlatformPermission {
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions {
        get {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) {
                return new[] { (Android.Manifest.Permission.ReadMediaImages,  true) };
            }
            
            return new[] { (Android.Manifest.Permission.ReadExternalStorage,  true) };
        }
    }
}
