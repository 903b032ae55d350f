/*
 * One named amount in a tax and salary breakdown.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class TransactionDetailsByTaxSalaryDetails
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }
    }
}
