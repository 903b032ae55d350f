// Stand-in for the Xamarin.Essentials package, written for this project. A permission that the stand-in device
// does not know answers Denied, to a check and to a request; the camera and the location are asked for as their
// Android permissions (Platform.cs), which the device grants as its user answers.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static partial class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Denied);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Denied);
        }

        public class Camera : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new[] { ("android.permission.CAMERA", true) };
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new[] { ("android.permission.ACCESS_COARSE_LOCATION", true), ("android.permission.ACCESS_FINE_LOCATION", true) };
        }
    }
}
