/*
 * Reply body of the counters request, holding per-utility-type resource settings and the list of
 * counters.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Counters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Counters
{
    public class CountersResponse
    {
        [JsonProperty(PropertyName = "settings")]
        public Dictionary<UtilityType, ResourceSettings> Settings { get; set; }
        
        [JsonProperty(PropertyName = "counters")]
        public List<Counter> Counters { get; set; }
    }
}
