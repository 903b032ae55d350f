/*
 * Extends SimpleMeeting with a meeting's detail payload: invitation, voting list, agenda items,
 * initiators, files and vote calculation, all bound from JSON by Newtonsoft attributes. The JSON
 * key "agenda" fills the Agendas list and "calculation" fills VotesCalculation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Associations.Enums.Meeting;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class FullMeeting : SimpleMeeting
    {
        [JsonProperty("invitation")]
        public Invitation Invitation { get; set; }
        [JsonProperty("votingList")]
        public VotingList VotingList { get; set; }
        [JsonProperty("offline")]
        public bool Offline { get; set; }
        [JsonProperty("agenda")]
        public List<Agenda> Agendas { get; set; }
        [JsonProperty("initiators")]
        public List<Initiator> Initiators { get; set; }
        [JsonProperty("files")]
        public List<MeetingFile> Files { get; set; }
        [JsonProperty("calculation")]
        public MeetingVotesCalculation VotesCalculation { get; set; }
    }
}
