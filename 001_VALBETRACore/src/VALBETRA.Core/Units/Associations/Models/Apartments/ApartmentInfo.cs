/*
 * Describes one apartment's identifying and physical data as read from JSON. The attributes map
 * camelCase keys onto the properties.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Apartments
{
    public class ApartmentInfo
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }
        [JsonProperty(PropertyName = "section")]
        public string Section { get; set; }
        /// <summary>
        /// Floor, Rooms and the three area values are nullable. A missing or null key stays null
        /// instead of becoming zero, so it can be told apart from a real 0.
        /// </summary>
        [JsonProperty(PropertyName = "floor")]
        public int? Floor { get; set; }
        [JsonProperty(PropertyName = "rooms")]
        public int? Rooms { get; set; }
        [JsonProperty(PropertyName = "personalNumber")]
        public string PersonalNumber { get; set; }
        [JsonProperty(PropertyName = "size")]
        public double? Size { get; set; }
        [JsonProperty(PropertyName = "heatingSize")]
        public double? HeatingSize { get; set; }
        [JsonProperty(PropertyName = "livingSize")]
        public double? LivingSize { get; set; }
    }
}
