/*
 * A detailed report: a total amount and its item lines.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DetailedReport
    {
        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        /// <summary>
        /// The JSON key "expenseDetails" fills Details.
        /// </summary>
        [JsonProperty(PropertyName = "expenseDetails")]
        public List<DetailReportItem> Details { get; set; }
    }
}
