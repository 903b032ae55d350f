/*
 * Navigation parameter carrying a notification model together with its id.
 */
namespace VALBETRA.Core.Units.Notifications.Models.ViewModelParameters
{
  public class OwnerNotificationViewModelParameter
  {
    public Notification Notification { get; set; }
    public string NotificationId { get; set; }
  }
}
