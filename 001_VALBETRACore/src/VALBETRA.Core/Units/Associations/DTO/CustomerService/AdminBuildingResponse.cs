/*
 * Reply body of the admin GetBuildings call.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class AdminBuildingResponse
    {
        [JsonProperty(PropertyName = "buildings")]
        public List<AdminBuilding> Buildings { get; set; }
    }
}
