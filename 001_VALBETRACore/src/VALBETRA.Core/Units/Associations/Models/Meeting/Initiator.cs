/*
 * JSON model of a meeting initiator: user id, structured name, avatar string and a second text
 * line, whose key "userLine" maps onto Line2.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Users.DTO;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class Initiator
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }
        [JsonProperty("userName")]
        public UserName UserName { get; set; }
        [JsonProperty("userAvatar")]
        public string UserAvatar { get; set; }
        [JsonProperty("userLine")]
        public string Line2 { get; set; }
    }
}
