/*
 * Holds a street name and city id for a search, with activeOnly starting as true. The constructor
 * takes the name first and the city id second.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.PropertyApply
{
    public class SearchStreetData
    {
        [JsonProperty(PropertyName = "cityId")]
        public string CityId;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "activeOnly")]
        public bool ActiveOnly = true;

        public SearchStreetData(string name, string cityId)
        {
            this.CityId = cityId;
            this.Name = name;
        }
    }
}
