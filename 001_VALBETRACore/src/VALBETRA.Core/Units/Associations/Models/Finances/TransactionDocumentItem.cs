/*
 * One line of a transaction document: item and unit name, quantity, price and amount.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class TransactionDocumentItem
    {
        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        [JsonProperty("unitName")]
        public string UnitName { get; set; }

        [JsonProperty("qty")]
        public double Qty { get; set; }

        [JsonProperty("price")]
        public double Price { get; set; }

        /// <summary>
        /// Amount is read from JSON as sent, not computed here from Qty times Price.
        /// </summary>
        [JsonProperty("amount")]
        public double Amount { get; set; }
    }
}
