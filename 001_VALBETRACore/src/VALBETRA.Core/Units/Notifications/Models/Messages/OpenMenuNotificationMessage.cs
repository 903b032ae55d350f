/*
 * Messenger message that carries a NotificationPOCO; its OpenMenuCommand publishes one with itself
 * as both payload and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Notifications.Models.Messages
{
  class OpenMenuNotificationMessage : MvxMessage
  {
    public OpenMenuNotificationMessage(NotificationPOCO notification, object sender) : base(sender)
    {
      Notification = notification;
    }

    public NotificationPOCO Notification;
  }
}
