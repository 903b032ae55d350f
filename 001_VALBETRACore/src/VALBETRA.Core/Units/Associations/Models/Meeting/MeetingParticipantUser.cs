/*
 * A user taking part in a meeting, read from JSON. It holds id, avatar, login, phones, two names,
 * registration status and position.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Users.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingParticipantUser
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("userAvatar")]
        public string UserAvatar { get; set; }

        [JsonProperty("userLogin")]
        public UserLogin UserLogin { get; set; }

        /// <summary>
        /// Phones uses the same UserLogin type as the single login above.
        /// </summary>
        [JsonProperty("phones")]
        public List<UserLogin> Phones { get; set; }

        /// <summary>
        /// OwnerName and UserName share the UserName type but come from separate keys.
        /// </summary>
        [JsonProperty("ownerName")]
        public UserName OwnerName { get; set; }

        [JsonProperty("userName")]
        public UserName UserName { get; set; }

        [JsonProperty("userStatus")]
        public RegistrationStatus UserStatus { get; set; }

        [JsonProperty("position")]
        public string Position { get; set; }
    }
}
