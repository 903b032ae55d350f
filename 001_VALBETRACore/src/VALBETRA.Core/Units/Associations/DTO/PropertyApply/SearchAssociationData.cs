/*
 * Extends the base search data, which receives the name, with an association type and a city id
 * under the keys associationType and cityId.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.PropertyApply
{
    public class SearchAssociationData : SearchData
    {
        [JsonProperty(PropertyName = "associationType")]
        public AssociationsType AssociationType { get; set; }

        [JsonProperty(PropertyName = "cityId")]
        public string CityId { get; set; }

        /// <summary>
        /// The city id comes before the type in the argument list, and both are required, unlike
        /// the optional arguments of some other search types.
        /// </summary>
        public SearchAssociationData(string name, string cityId, AssociationsType associationsType) : base(name)
        {
            this.AssociationType = associationsType;
            this.CityId = cityId;
        }
    }
}
