using Xamarin.Essentials;

namespace VALBETRA.Core.PlatformAbstractions
{
    /// <summary>
    /// Permissions that the platform defines itself.
    /// </summary>
    public interface ICustomPermissionsService
    {
        Permissions.BasePermission PhotosPermission { get; }
    }
}
