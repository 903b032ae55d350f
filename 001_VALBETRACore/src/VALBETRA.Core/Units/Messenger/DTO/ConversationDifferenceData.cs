/*
 * Holds the per-conversation change stamps the server returns, one entry per conversation index.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ConversationDifferenceData
    {
        /// <summary>
        /// This is a public field, not a property, and the JSON key is "diffGroups".
        /// </summary>
        [JsonProperty(PropertyName = "diffGroups")]
        public List<DiffConversations> DiffConversations;
    }

    public class DiffConversations
    {
        [JsonProperty(PropertyName = "index")]
        public int Index { get; set; }
        [JsonProperty(PropertyName = "updated")]
        public long Updated { get; set; }
    }
}
