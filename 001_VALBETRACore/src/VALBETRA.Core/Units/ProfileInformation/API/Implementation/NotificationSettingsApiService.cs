/*
 * Reads and changes a user's notification preferences on the server through the private REST
 * service. Each method builds a private REST URL for the notifications API from a command, plus
 * extra arguments where needed, and returns the REST service's task without awaiting it. Reading
 * settings and toggling a single or the global flag all use GET requests, with the new values
 * carried in the URL. Only the do-not-disturb window is sent as a PUT body.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Implementation
{
	public class NotificationSettingsApiService : INotificationSettingsApiService
	{
		private readonly IPrivateRestApiService _privateRestApiService;

		public NotificationSettingsApiService(IPrivateRestApiService privateRestApiService)
		{
			_privateRestApiService = privateRestApiService;
		}

		public Task<TryApiResult<NotificationSettings>> GetNotificationSettings()
		{
			return _privateRestApiService.TryGetAsync<NotificationSettings>(
				ServerUrlFactory.CreatePrivateRestUrl(
					ApiType.Notifications,
					NotificationSettingsApiCommand.GetNotificationSettings));
		}

		public Task<TryApiResult<object>> ChangeNotificationSettings(NotificationSettingsType notificationSettingsType, bool enabled)
		{
			// Enum.GetName yields the member's declared name, so the URL carries text rather than
			// the numeric value. For a value with no named member it returns null.
			string enumName = Enum.GetName(typeof(NotificationSettingsType), notificationSettingsType);
			
			// Both the setting name and the boolean go into the URL as arguments after the
			// command, so nothing is sent in a body.
			var command = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Notifications, 
				NotificationSettingsApiCommand.SetNotificationSettings, enumName, enabled);
			
			return _privateRestApiService.TryGetAsync<Object>(command);
		}
		
		public Task<TryApiResult<object>> ChangeGlobalNotificationSettings(bool enabled)
		{
			var command = ServerUrlFactory.CreatePrivateRestUrl(
				ApiType.Notifications, 
				NotificationSettingsApiCommand.SetGlobalNotificationSettings,
				enabled);
			
			return _privateRestApiService.TryGetAsync<Object>(command);
		}

		public Task<TryApiResult<Network.Enums.ResponseStatus>> ChangeDnDSettings(bool enabled, TimeSpan from, TimeSpan to, string zone)
		{
			// The enabled flag, the from and to TimeSpan bounds and the zone string travel
			// together in one body object.
			return _privateRestApiService.TryPutAsync<DoNotDisturb>(new DoNotDisturb(enabled, from, to, zone), 
				ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationSettingsApiCommand.SetDnDSettings));
		}
	}
}
