/*
 * Wraps a conversation id, sent and received under the JSON key "groupId".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ConversationIdDTO
    {
        [JsonProperty(PropertyName = "groupId")]
        public string ConversationId { get; set; }
    }
}
