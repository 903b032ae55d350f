/*
 * Wraps the Xamarin.Essentials permission API for the rest of the app: reading a permission's
 * current status without prompting, requesting it with a prompt, and opening the app's settings
 * page where a user can change a permission they refused.
 */
using System;
using VALBETRA.Core.Common.Interfaces;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;

namespace VALBETRA.Core.Common.Services
{
	public class PermissionsService : IPermissionsService
	{
		public void OpenSettings()
		{
			AppInfo.ShowSettingsUI();
		}

		public async System.Threading.Tasks.Task<bool> PreCheckPermissionsAccessGrantedAsync<T>()
			where T : Permissions.BasePermission, new()
		{
			var status = await Permissions.CheckStatusAsync<T>();
			return status == PermissionStatus.Granted;
		}

        public async System.Threading.Tasks.Task<PermissionStatus> PreCheckPermissionsAccessAsync<T>()
            where T : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<T>();
            return status;
        }

        /// <summary>
        /// Requests the permission, which may prompt the user; only Granted yields true, while any
        /// other status (including Unknown) or a thrown exception, which is logged as a warning,
        /// yields false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CheckPermissionsAccessGrantedAsync<T>()
			where T : Permissions.BasePermission, new()
		{
			try
			{
				var permissionStatus = await Permissions.RequestAsync<T>();
				if (permissionStatus == PermissionStatus.Granted)
				{
					return true;
				}

				if (permissionStatus != PermissionStatus.Unknown)
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger<PermissionsService>>().LogWarning(e, nameof(CheckPermissionsAccessGrantedAsync));
			}

			return false;
		}
	}
}
