/*
 * One user who liked a publication, mapped from JSON. The key userId becomes Id, and userName is a
 * nested UserName object.
 */
using VALBETRA.Core.Units.Users.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationLikedUser
    {
        [JsonProperty("position")]
        public string Position { get; set; }

        [JsonProperty("userAvatar")]
        public string UserAvatar { get; set; }

        /// <summary>
        /// The key is "userId", not the "id" used by CommentUser and VotedMember.
        /// </summary>
        [JsonProperty("userId")]
        public string Id { get; set; }

        [JsonProperty("userLine")]
        public string UserLine { get; set; }

        [JsonProperty("userName")]
        public UserName UserName { get; set; }
    }
}
