using System.Collections.Generic;
using VALBETRA.Core.Units.SearchAddress.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.DTO
{
    /// <summary>
    /// The associations at a searched address, and the building number the server read from it.
    /// </summary>
    public class AssociationSearchResponse
    {
        [JsonProperty("associations")]
        public List<SearchedAssociation> Associations { get; set; }

        [JsonProperty("buildingNumber")]
        public string BuildingNumber { get; set; }

        [JsonProperty("buildingNumberPresent")]
        public bool BuildingNumberPresent { get; set; }
    }
}
