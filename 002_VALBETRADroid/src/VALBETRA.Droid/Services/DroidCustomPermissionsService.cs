/*
 * Exposes the app's Android photos permission to the core as a Xamarin.Essentials permission.
 */
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Droid.CustomPermissions;
using Xamarin.Essentials;

namespace VALBETRA.Droid.Services
{
    public class DroidCustomPermissionsService : ICustomPermissionsService
    {
        public Permissions.BasePermission PhotosPermission { get; } = new PhotosPermission();
    }
}
