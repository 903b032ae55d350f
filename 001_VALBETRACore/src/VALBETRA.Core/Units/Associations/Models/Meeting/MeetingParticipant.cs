/*
 * JSON model of one meeting participant: offline and answered flags, the participant's own
 * Invitation and VotingList, user details and apartments, and an Answers list that reuses the
 * Agenda type so each agenda item carries its nullable Answer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingParticipant
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("offline")]
        public bool Offline { get; set; }
        [JsonProperty("answered")]
        public bool Answered { get; set; }
        [JsonProperty("invitation")]
        public Invitation Invitation { get; set; }
        [JsonProperty("votingList")]
        public VotingList VotingList { get; set; }
        [JsonProperty("user")]
        public MeetingParticipantUser User { get; set; }
        [JsonProperty("answers")]
        public List<Agenda> Answers { get; set; }
        [JsonProperty("apartments")]
        public List<MeetingParticipantApartment> Apartments { get; set; }
    }
}
