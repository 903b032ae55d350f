/*
 * Carries the list of user ids to add to or remove from a group.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class EditGroupMembersData
    {
        public EditGroupMembersData(List<string> userIds)
        {
            UserIds = userIds;
        }

        [JsonProperty(PropertyName = "userIds")]
        public List<string> UserIds { get; set; }
    }
}
