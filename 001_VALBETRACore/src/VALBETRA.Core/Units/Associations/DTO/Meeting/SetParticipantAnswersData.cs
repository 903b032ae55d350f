/*
 * One answer choice in a meeting vote, sent as its id with a for-or-against flag.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class SetParticipantAnswersData
    {
        [JsonProperty("id")]
        public string AnswerId { get; set; }

        [JsonProperty("voteFor")]
        public bool VoteFor { get; set; }
    }
}
