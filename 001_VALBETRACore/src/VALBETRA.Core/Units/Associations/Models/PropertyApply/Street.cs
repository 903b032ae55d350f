using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.PropertyApply
{
    /// <summary>
    /// A street found by name in a city.
    /// </summary>
    public class Street
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public StreetType Type { get; set; }
    }
}
