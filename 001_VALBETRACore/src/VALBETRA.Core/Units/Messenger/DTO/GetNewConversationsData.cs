/*
 * Request for conversations changed since a given timestamp, with a cap on messages per
 * conversation.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class GetNewConversationsData
    {
        /// <summary>
        /// When no limit is passed, messagesPageCount defaults to 100.
        /// </summary>
        public GetNewConversationsData(long updated, int messagesPageCount = 100)
        {
            Updated = updated;
            MessagesLimit = messagesPageCount;
        }

        [JsonProperty(PropertyName = "updated")]
        public long Updated { get; set; }

        /// <summary>
        /// The int limit is stored as long before it is serialized.
        /// </summary>
        [JsonProperty(PropertyName = "messagesLimit")]
        public long MessagesLimit { get; set; }
    }
}
