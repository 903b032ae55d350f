using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Interfaces
{
    /// <summary>
    /// Contract for notification settings. Every call is wrapped in a TryApiResult. The from and to
    /// times are TimeSpan values paired with a zone string, and they are passed through to the
    /// implementation unchanged.
    /// </summary>
    public interface INotificationSettingsApiService
    {
        /// <summary>
        /// Get notifications settings
        /// </summary>
        /// <returns>Notifications settings data</returns>
        Task<TryApiResult<NotificationSettings>> GetNotificationSettings();

        /// <summary>
        /// Edit notifications settings
        /// </summary>
        /// <param name="notificationSettingsType">Notification Settings Type</param>
        /// <param name="enabled">New boolean state</param>
        /// <returns>Exit code</returns>
        Task<TryApiResult<object>> ChangeNotificationSettings(NotificationSettingsType notificationSettingsType, bool enabled);


        /// <summary>
        /// Edit global notifications settings
        /// </summary>
        /// <param name="enabled">New boolean state</param>
        /// <returns>Exit code</returns>
        Task<TryApiResult<object>> ChangeGlobalNotificationSettings(bool enabled);

        /// <summary>
        /// Do not disturb notifications settings
        /// </summary>
        /// <param name="enabled">New boolean state</param>
        /// <param name="from">TimeSpane start</param>
        /// <param name="to">TimeSpane and</param>
        /// <param name="zone">Time zone</param>
        /// <returns>Exit code</returns>
        Task<TryApiResult<ResponseStatus>> ChangeDnDSettings(bool enabled, TimeSpan from, TimeSpan to, string zone);
    }
}
