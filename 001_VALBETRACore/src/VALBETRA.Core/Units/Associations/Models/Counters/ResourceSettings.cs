/*
 * Configures one resource: whether it is enabled, its name, whether counters can be edited,
 * whether a photo is required, the precision, how indications are set, and the allowed units.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class ResourceSettings
    {
        [JsonProperty("resourceEnabled")]
        public bool ResourceEnabled { get; set; }
        [JsonProperty("resourceName")]
        public string ResourceName { get; set; }
        [JsonProperty("counterEdit")]
        public bool CounterEdit { get; set; }
        [JsonProperty("photoRequired")]
        public bool PhotoRequired { get; set; }
        /// <summary>
        /// A plain int, so a missing counterPrecision reads as 0.
        /// </summary>
        [JsonProperty("counterPrecision")]
        public int CounterPrecision { get; set; }
        [JsonProperty("setIndicationType")]
        public SetIndicationType SetIndicationType { get; set; }
        [JsonProperty("units")]
        public List<ResourceUnit> Units { get; set; }
    }
}
