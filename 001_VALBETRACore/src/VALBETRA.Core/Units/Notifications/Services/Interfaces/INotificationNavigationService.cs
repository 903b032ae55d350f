using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Notifications.Models;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Notifications.Services.Interfaces
{
    /// <summary>
    /// Handles taps on a NotificationPOCO. NotificationHaveAction says whether a tap does anything.
    /// NotificationNeedFetch chooses between plain navigation and the fetching variant, which
    /// returns an ID inside TryResult&lt;string&gt;.
    /// </summary>
    public interface INotificationNavigationService
    {
        /// <summary>
        /// Check the need to perform an action by tapping on the notification
        /// </summary>
        /// <param name="notification">Notification object</param>
        /// <returns>Need for action</returns>
        bool NotificationHaveAction(NotificationPOCO notification);

        /// <summary>
        /// Checks whether you need to load the article before opening it
        /// </summary>
        /// <returns>Need recharge</returns>
        bool NotificationNeedFetch(NotificationPOCO notification);

        /// <summary>
        /// Performs navigation per notification
        /// </summary>
        /// <param name="notification">Notification object</param>
        Task NavigateFromNotification(NotificationPOCO notification);

        /// <summary>
        /// Loads the article and returns its ID
        /// </summary>
        /// <param name="notification">Notification object</param>
        Task<TryResult<string>> FetchDataAndNavigateFromNotification(NotificationPOCO notification);
    }
}
