/*
 * Database projection reading only a conversation's notification flag.
 */
namespace VALBETRA.Core.Units.Messenger.DbViews
{
    public class ConversationNotificationView
    {
        public bool Notification { get; set; }
    }
}
