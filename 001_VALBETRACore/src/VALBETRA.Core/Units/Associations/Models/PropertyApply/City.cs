/*
 * City model from the address search; its id is read from the JSON key cityId, unlike the other
 * search models, which use the key id.
 */
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.PropertyApply
{
    /// <summary>
    /// A city found by name.
    /// </summary>
    public class City
    {
        [JsonProperty(PropertyName = "cityId")]
        public string CityId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public CityType Type { get; set; }

        [JsonProperty(PropertyName = "regionName")]
        public string RegionName { get; set; }
    }
}
