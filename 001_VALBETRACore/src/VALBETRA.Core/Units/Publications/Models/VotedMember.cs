/*
 * One voter as mapped from the JSON keys id, avatarLink, line2 and shortName, the same key set
 * that CommentedUser and CommentUser use.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class VotedMember
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }

        [JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }

        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }
    }
}
