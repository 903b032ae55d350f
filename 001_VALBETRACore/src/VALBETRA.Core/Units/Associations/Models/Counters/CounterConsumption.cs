/*
 * Adds a list of IndicationInfo entries to the counter fields. The list is read from the JSON key
 * indications into the Consumption property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class CounterConsumption : CounterBase
    {
        [JsonProperty("indications")]
        public List<IndicationInfo> Consumption { get; set; }
    }
}
