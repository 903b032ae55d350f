/*
 * One side of a vote tally: percent, area, apartments and participant count.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class VoteResult
    {
        [JsonProperty("percent")]
        public double Percent { get; set; }

        [JsonProperty("size")]
        public double Size { get; set; }

        /// <summary>
        /// Apartments is a double, while Participants is an int.
        /// </summary>
        [JsonProperty("apartments")]
        public double Apartments { get; set; }

        [JsonProperty("participants")]
        public int Participants { get; set; }
    }
}
