using System.Threading.Tasks;
using System.Collections.Generic;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Units.Notifications.Services.Interfaces
{
    /// <summary>
    /// Server-backed notification operations. Delete, read and sync report success as
    /// Task&lt;bool&gt;, and both reads wrap their list in TryResult. UpdateNotification returns
    /// only a Task, so callers get no success flag from it.
    /// </summary>
    public interface INotificationOperationService
    {
        /// <summary>
        /// Reloads data from the server and updates it in the local database
        /// </summary>
        /// <param name="notificationId">Notification Unique Code</param>
        Task UpdateNotification(string notificationId);

        /// <summary>
        /// Starts the synchronization of notifications
        /// </summary>
        /// <returns>Sync result</returns>
        Task<bool> SyncNotifications();

        /// <summary>
        /// Gets notification data
        /// </summary>
        /// <returns>Notifications or error</returns>
        Task<TryResult<List<Notification>>> GetNotifications();

        /// <summary>
        /// Gets the data of notifications in pagination
        /// </summary>
        /// <param name="page">Page number</param>
        /// <param name="count">Number of notifications in the request</param>
        /// <returns>Notifications Data or Error</returns>
        Task<TryResult<List<Notification>>> GetNotificationsWithPage(int page, int count);

        /// <summary>
        /// Deletes a notification from the local database and sends a request to the server
        /// </summary>
        /// <param name="notificationId">Notification Unique Code</param>
        Task<bool> DeleteNotification(string notificationId);

        /// <summary>
        /// Checks notification from the local database and sends a request to the server
        /// </summary>
        /// <param name="notificationId">Notification Unique Code</param>
        Task<bool> ReadNotification(string notificationId);

        /// <summary>
        /// Asks the server to check all notifications
        /// </summary>
        Task<bool> ReadAllNotifications();
    }
}
