/*
 * Shapes the reply for a meeting's participants: one page of participants, a notify flag, and
 * three string-to-int maps under the keys offline, votingListSigned and invitationSigned.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class MeetingParticipantsResponse
    {
        [JsonProperty("participants")]
        public PageableResponse<MeetingParticipant> Participants { get; set; }

        /// <summary>
        /// The C# name differs from the JSON key "notifiable"; serialization follows the attribute,
        /// so renaming the property leaves the wire format unchanged.
        /// </summary>
        [JsonProperty("notifiable")]
        public bool CanNotify { get; set; }

        [JsonProperty("offline")]
        public Dictionary<string, int> Offline { get; set; }

        [JsonProperty("votingListSigned")]
        public Dictionary<string, int> VotingListSigned { get; set; }

        [JsonProperty("invitationSigned")]
        public Dictionary<string, int> InvitationSigned { get; set; }
    }
}
