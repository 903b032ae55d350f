/*
 * Holds a region name for a search, plus an activeOnly flag that starts as true and is serialized
 * alongside it.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.PropertyApply
{
    public class SearchRegionData
    {
        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "activeOnly")]
        public bool ActiveOnly = true;

        public SearchRegionData(string name)
        {
            this.Name = name;
        }
    }
}
