using System.Collections.Generic;
using VALBETRA.Core.Units.Notifications.Models;

namespace VALBETRA.Core.Units.Notifications.Services.Interfaces
{
    /// <summary>
    /// Notifications has a public setter, so a list reference read earlier may no longer be the
    /// stored list.
    /// </summary>
    public interface INotificationStorageService
    {
        /// <summary>
        /// Specifies whether there are new unread messages
        /// </summary>
        public bool HasNewNotifications { get; set; }

        /// <summary>
        /// List of user notifications
        /// </summary>
        public List<Notification> Notifications { get; set; }

        /// <summary>
        /// Clears the storage
        /// </summary>
        public void ClearNotifications();
    }
}
