/*
 * Reply body listing the voting result items under the JSON key items.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class VotingResultsResponse
    {
        [JsonProperty("items")]
        public List<VotingResultItem> Items { get; set; }
    }
}
