/*
 * One money account line in a finances report: amount, name and optional account type.
 */
using VALBETRA.Core.Units.Associations.Enums.Finances;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class AccountDetail
    {
        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// The type is nullable, so a missing or null value stays null rather than becoming the
        /// first enum value.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public BankAccountType? AccountType { get; set; }
    }
}
