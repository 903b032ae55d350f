/*
 * Request body that switches notifications for a conversation on or off.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ChangeConversationNotificationSettingsData
    {
        public ChangeConversationNotificationSettingsData(bool notification)
        {
            Notification = notification;
        }

        [JsonProperty(PropertyName = "notification")]
        public bool Notification { get; set; }
    }
}
