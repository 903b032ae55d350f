/*
 * Bundles up to four optional search criteria: an apartment number plus association, building and
 * street ids, each under its own JSON key. Every constructor parameter defaults to null, so
 * callers pass only the criteria they need. For example, new
 * SearchAssociationApartmentData(number: "12") leaves the three ids null.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.PropertyApply
{
    public class SearchAssociationApartmentData
    {
        [JsonProperty(PropertyName = "number")]
        public string Number;
        [JsonProperty(PropertyName = "associationId")]
        public string AssociationId;
        [JsonProperty(PropertyName = "buildingId")]
        public string BuildingId;
        [JsonProperty(PropertyName = "streetId")]
        public string StreetId;

        public SearchAssociationApartmentData(string number = null, string associationId = null, string buildingId = null, string streetId = null)
        {
            this.Number = number;
            this.AssociationId = associationId;
            this.BuildingId = buildingId;
            this.StreetId = streetId;
        }
    }
}
