/*
 * Request to search a group's members by name.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class SearchGroupMembersData
    {
        /// <summary>
        /// The query string is stored in Name and sent under the JSON key "name".
        /// </summary>
        public SearchGroupMembersData(string groupId, string query)
        {
            GroupId = groupId;
            Name = query;
        }

        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
