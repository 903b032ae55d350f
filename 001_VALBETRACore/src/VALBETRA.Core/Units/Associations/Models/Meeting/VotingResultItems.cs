/*
 * The result of one voting question: title, description, whether it was accepted, the accept
 * percent and three vote tallies.
 */
using VALBETRA.Core.Units.Associations.Models.Meeting;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class VotingResultItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Accepted and AcceptPercent are read as sent, not computed from the tallies.
        /// </summary>
        [JsonProperty("accepted")]
        public bool Accepted { get; set; }

        [JsonProperty("acceptPercent")]
        public double AcceptPercent { get; set; }

        [JsonProperty("offlineOnly")]
        public bool OfflineOnly { get; set; }

        /// <summary>
        /// The for, against and not voted tallies each use the VoteResult shape.
        /// </summary>
        [JsonProperty("forResults")]
        public VoteResult ForResults { get; set; }

        [JsonProperty("againstResults")]
        public VoteResult AgainstResults { get; set; }

        [JsonProperty("notVotedResults")]
        public VoteResult NotVotedResults { get; set; }

        /// <summary>
        /// Total is a separate value from the JSON and is not summed here.
        /// </summary>
        [JsonProperty("total")]
        public double Total { get; set; }
    }
}
