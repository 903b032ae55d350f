/*
 * Pairs a notification id with the status to apply; ReadNotification sends READ first and UNREAD
 * if the server call fails.
 */
using VALBETRA.Core.Units.Notifications.Enums;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class UpdateNotificationStatus
  {
    public string NotificationId { get; set; }
    public NotificationStatus Status { get; set; }
  }
}
