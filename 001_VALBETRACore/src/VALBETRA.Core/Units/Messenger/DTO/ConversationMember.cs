/*
 * Profile data for a member of a conversation, as the server sends it.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    /// <summary>
    /// MessageViewedMember inherits these fields and adds the view time and like flag.
    /// </summary>
    public class ConversationMember
    {
        [JsonProperty(PropertyName = "userId")] public string UserId;
        [JsonProperty(PropertyName = "firstName")] public string FirstName;
        [JsonProperty(PropertyName = "lastName")] public string LastName;
        [JsonProperty(PropertyName = "paternalName")] public string PaternalName;
        [JsonProperty(PropertyName = "avatarLink")] public string AvatarLink;
        [JsonProperty(PropertyName = "line2")] public string Line2;
        /// <summary>
        /// A numeric timestamp stored as long, not as a DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "updateTime")] public long UpdateTime;
    }
}
