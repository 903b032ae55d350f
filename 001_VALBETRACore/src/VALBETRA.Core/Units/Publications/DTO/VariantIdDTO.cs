/*
 * JSON object that holds a single "variantId" string.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class VariantIdDTO
    {
        [JsonProperty(PropertyName = "variantId")]
        public string VariantId { get; set; }
    }
}
