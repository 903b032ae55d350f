/*
 * Full conversation settings as sent to or received from the server, including the message index
 * markers and unread count.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ConversationSettingsData
    {
        /// <summary>
        /// Parameterless constructor for the JSON deserializer.
        /// </summary>
        public ConversationSettingsData()
        {
			
        }
        /// <summary>
        /// Sets only the identity and display fields. The indexes, counters and Notification keep
        /// their defaults (0 or false) until they are set or deserialized.
        /// </summary>
        public ConversationSettingsData(string adminUserId, string conversationId, bool isActive, string logo, string name, ConversationType type)
        {
            AdminUserId = adminUserId;
            ConversationId = conversationId;
            IsActive = isActive;
            Logo = logo;
            Name = name;
            Type = type;
        }


        //////////////////////////////
        /// JSON properties
        //////////////////////////////

        [JsonProperty(PropertyName = "active")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Several JSON keys differ from the property names: "id", "lastSentMessageIndex",
        /// "lastViewedMessageIndex" and "logoFileId".
        /// </summary>
        [JsonProperty(PropertyName = "adminUserId")]
        public string AdminUserId { get; set; }

        // Флаг наличия
        [JsonProperty(PropertyName = "exist")]
        public bool Exist { get; set; }

        /// <summary>
        /// This DTO uses the key "exist", while GetConversationResponseData uses "exists".
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string ConversationId { get; set; }

        // Index последнего доставленного к получателю сообщения
        [JsonProperty(PropertyName = "lastDeliveredMessageIndex")]
        public long LastDeliveredMessageIndex { get; set; }

        /// <summary>
        /// The JSON key "lastMessageIndex" maps to LastMessageIndex.
        /// </summary>
        [JsonProperty(PropertyName = "lastMessageIndex")]
        public long LastMessageIndex { get; set; }

        // Index последнего отосланного сообщения
        [JsonProperty(PropertyName = "lastSentMessageIndex")]
        public long LastSendMessageIndex { get; set; }

        // Index последнего просмотренного сообщения
        [JsonProperty(PropertyName = "lastViewedMessageIndex")]
        public long LastViewMessageIndex { get; set; }

        /// <summary>
        /// The logo is carried as a file id ("logoFileId"), not as a link.
        /// </summary>
        [JsonProperty(PropertyName = "logoFileId")]
        public string Logo { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "notification")]
        public bool Notification { get; set; }

        [JsonProperty(PropertyName = "startMessageIndex")]
        public long StartMessageIndex { get; set; }

        /// <summary>
        /// TotalUnread is an int, whereas the message indexes are long.
        /// </summary>
        [JsonProperty(PropertyName = "totalUnread")]
        public int TotalUnread { get; set; }

        [JsonProperty(PropertyName = "type")]
        public ConversationType Type { get; set; }
    }
}
