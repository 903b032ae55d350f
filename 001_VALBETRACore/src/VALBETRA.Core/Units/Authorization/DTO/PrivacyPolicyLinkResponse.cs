/*
 * Reads a string value and a version number, parsed as a double, from JSON.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class PrivacyPolicyLinkResponse
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("version")]
        public double Version { get; set; }
    }
}
