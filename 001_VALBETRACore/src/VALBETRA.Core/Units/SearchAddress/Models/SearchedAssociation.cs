using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.Models
{
    /// <summary>
    /// An association found by the address search; with an apartment when the address named one.
    /// </summary>
    public class SearchedAssociation
    {
        /// <summary>
        /// The JSON keys are fixed by the attributes, so renaming a C# property does not change
        /// what is read from the server.
        /// </summary>
        [JsonProperty("associationId")]
        public string AssociationId { get; set; }

        [JsonProperty("associationName")]
        public string AssociationName { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("buildingId")]
        public string BuildingId { get; set; }

        [JsonProperty("apartmentId")]
        public string ApartmentId { get; set; }

        [JsonProperty("apartmentType")]
        public ApartmentType ApartmentType { get; set; }
    }
}
