/*
 * Maps the unit and name keys from JSON. ResourceSettings lists these and CounterBase holds one.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class ResourceUnit
    {
        [JsonProperty("unit")]
        public string Unit { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
