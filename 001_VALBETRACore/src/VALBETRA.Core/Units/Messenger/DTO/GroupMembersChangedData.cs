/*
 * Server notice that users joined or left a group, with the new member count.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class GroupMembersChangedData
    {
        [JsonProperty(PropertyName = "groupId")]
        public string ConversationId { get; set; }

        [JsonProperty(PropertyName = "membersCount")]
        public int MembersCount { get; set; }

        [JsonProperty(PropertyName = "userIds")]
        public List<string> UserIds { get; set; }

        /// <summary>
        /// Status comes from the shared Common enums. It tells what happened to the listed UserIds.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public Status Status { get; set; }
    }
}
