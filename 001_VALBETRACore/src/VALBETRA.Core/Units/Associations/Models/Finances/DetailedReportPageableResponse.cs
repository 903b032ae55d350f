/*
 * A page of flow item entries that also carries a total amount.
 */
using VALBETRA.Core.Common.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DetailedReportPageableResponse : PageableResponse<DetailedReportByFlowsItems>
    {
        /// <summary>
        /// The JSON key "totalByPages" fills TotalAmount.
        /// </summary>
        [JsonProperty(PropertyName = "totalByPages")]
        public double TotalAmount { get; set; }
    }
}
