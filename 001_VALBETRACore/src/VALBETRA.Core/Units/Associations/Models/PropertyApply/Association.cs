using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.PropertyApply
{
    /// <summary>
    /// An association found by name in a city, with its garage buildings or private-sector streets.
    /// </summary>
    public class Association
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "buildings")]
        public List<Building> Buildings { get; set; }

        [JsonProperty(PropertyName = "privateSectorStreets")]
        public List<Street> PrivateSectorStreets { get; set; }
    }
}
