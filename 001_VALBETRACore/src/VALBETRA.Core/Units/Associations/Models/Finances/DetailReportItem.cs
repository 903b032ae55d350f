/*
 * One line of a detailed report: amount, flow item id and name, and a details flag.
 */
using VALBETRA.Core.Units.Associations.Enums.Payments;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DetailReportItem
    {
        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string FlowItemId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string FlowItemName { get; set; }

        [JsonProperty(PropertyName = "detailsAvailable")]
        public bool DetailsAvailable { get; set; }

        /// <summary>
        /// This member has no JsonProperty, so Newtonsoft binds it only by its C# name.
        /// </summary>
        public PaymentDirection PaymentDirection { get; set; }
    }
}
