/*
 * One entry in the admin buildings list, wrapping the building's property data.
 */
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class AdminBuilding
    {
        [JsonProperty(PropertyName = "building")]
        public FullTaskPropertyData Building { get; set; }
    }
}
