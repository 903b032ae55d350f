/*
 * Holds one string that Newtonsoft.Json maps to and from the JSON key "deeplink".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class DeeplinkResponse
    {
        [JsonProperty(PropertyName = "deeplink")]
        public string Deeplink;
    }
}
