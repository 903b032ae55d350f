/*
 * A debtor apartment with its section, total debt and the breakdown by debt item.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class Debtor
    {
        [JsonProperty(PropertyName = "apartmentName")]
        public string ApartmentName { get; set; }
        [JsonProperty(PropertyName = "sectionName")]
        public string ApartmentSection { get; set; }
        /// <summary>
        /// The JSON key "totalDebt" is bound to Debt as sent; it is not summed from the Debts list.
        /// </summary>
        [JsonProperty(PropertyName = "totalDebt")]
        public double Debt { get; set; }
        [JsonProperty(PropertyName = "debts")]
        public List<DebtItem> Debts { get; set; }
    }
}
