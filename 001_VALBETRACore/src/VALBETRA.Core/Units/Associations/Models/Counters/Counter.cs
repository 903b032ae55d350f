/*
 * Adds one IndicationInfo, read from the JSON key indication, to the shared counter fields of
 * CounterBase.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class Counter : CounterBase
    {
        [JsonProperty("indication")]
        public IndicationInfo Indication { get; set; }
    }
}
