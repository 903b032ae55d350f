/*
 * Holds a reading's start, end and consumed numbers plus a photo string. The three doubles are
 * stored as given and are never computed from each other here.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class IndicationValue
    {
        [JsonProperty("start")]
        public double Start { get; set; }
        [JsonProperty("end")]
        public double End { get; set; }
        [JsonProperty("consumed")]
        public double Consumed { get; set; }
        [JsonProperty("photo")]
        public string Photo { get; set; }
    }
}
