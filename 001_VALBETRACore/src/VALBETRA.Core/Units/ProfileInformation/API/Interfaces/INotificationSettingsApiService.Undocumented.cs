/*
 * Declares the notification-settings operations that NotificationSettingsApiService implements:
 * one read, two boolean toggles with untyped results, and a do-not-disturb update returning
 * ResponseStatus. Each member returns a Task of TryApiResult.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
	public interface INotificationSettingsApiService
	{
		Task<TryApiResult<NotificationSettings>> GetNotificationSettings();
		Task<TryApiResult<object>> ChangeNotificationSettings(NotificationSettingsType notificationSettingsType, bool enabled);
		Task<TryApiResult<object>> ChangeGlobalNotificationSettings(bool enabled);
		Task<TryApiResult<Network.Enums.ResponseStatus>> ChangeDnDSettings(bool enabled, TimeSpan from, TimeSpan to, string zone);
	}
}
