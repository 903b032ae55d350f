/*
 * JSON data for a user linked to a publication: user id, first, last and paternal names, a second
 * display line and an avatar id.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class UsersPublicationResponce
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "paternalName")]
        public string PaternalName { get; set; }

        /// <summary>
        /// The JSON key is "userLine2" but the property is named UserLine2.
        /// </summary>
        [JsonProperty(PropertyName = "userLine2")]
        public string UserLine2 { get; set; }

        [JsonProperty(PropertyName = "avatarId")]
        public string AvatarId { get; set; }
    }
}
