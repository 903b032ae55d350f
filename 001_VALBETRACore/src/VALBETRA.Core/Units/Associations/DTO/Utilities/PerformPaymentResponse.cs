/*
 * Reads a payment link string from the JSON key "link".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Utilities
{
    public class PerformPaymentResponse
    {
        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }
    }
}
