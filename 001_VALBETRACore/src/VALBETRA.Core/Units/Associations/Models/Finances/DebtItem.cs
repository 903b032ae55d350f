/*
 * One debt line: utility type, display name and amount owed.
 */
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DebtItem
    {
        /// <summary>
        /// The JSON key "type" maps to UtilityType.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public UtilityType UtilityType { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "debt")]
        public double Debt { get; set; }
    }
}
