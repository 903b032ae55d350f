using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.PropertyApply
{
    /// <summary>
    /// An apartment found in a building when the user applies to an association.
    /// </summary>
    public class Apartment
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "apartmentName")]
        public string ApartmentName { get; set; }

        [JsonProperty(PropertyName = "sectionName")]
        public string SectionName { get; set; }

        [JsonProperty(PropertyName = "apartmentType")]
        public ApartmentType ApartmentType { get; set; }
    }
}
