/*
 * Name and amount of one apartment inside a flow item entry.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DetailedReportByFlowsItemsApartment
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }
    }
}
