/*
 * Request body for creating a conversation: logo file id, name, type and, for groups, the initial
 * members.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class CreateConversationSettingsData
    {
        /// <summary>
        /// The logo is sent as a file id under "logoFileId".
        /// </summary>
        [JsonProperty(PropertyName = "logoFileId")]
        public string Logo { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public ConversationType Type { get; set; }

        /// <summary>
        /// Только дла создания групп
        /// </summary>
        [JsonProperty(PropertyName = "memberIds")]
        public List<string> MemberIds { get; set; }
    }
}
