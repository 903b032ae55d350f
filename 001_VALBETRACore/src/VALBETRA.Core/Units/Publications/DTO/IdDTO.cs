/*
 * JSON object that holds a single "id" string.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class IdDTO
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
