/*
 * Notification setting for one conversation, keyed by its id under "groupId".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ConversationNotificationSettingsData
    {
        [JsonProperty(PropertyName = "groupId")]
        public string ConversationId { get; set; }
        [JsonProperty(PropertyName = "notification")]
        public bool Notification { get; set; }
    }
}
