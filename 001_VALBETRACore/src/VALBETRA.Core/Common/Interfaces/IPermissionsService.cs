/*
 * Contract for checking Xamarin.Essentials runtime permissions by type and opening the app
 * settings.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IPermissionsService
    {
        /// <summary>
        /// T must derive from BasePermission and have a parameterless constructor, so an
        /// implementation can create it with new T(); calls return either a granted bool or the
        /// full PermissionStatus.
        /// </summary>
        Task<bool> PreCheckPermissionsAccessGrantedAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> PreCheckPermissionsAccessAsync<T>() where T : BasePermission, new();
        Task<bool> CheckPermissionsAccessGrantedAsync<T>() where T : BasePermission, new();
        void OpenSettings();
    }
}
