/*
 * Envelope for a service message: a type string and untyped data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class ServiseMessageDTO
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Data is kept as a raw JObject, to be read according to Type.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public JObject Data { get; set; }
    }
}
