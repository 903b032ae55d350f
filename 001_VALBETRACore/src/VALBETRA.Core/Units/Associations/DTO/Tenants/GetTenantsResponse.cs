/*
 * Reads the JSON array under "values" into a list of Tenant objects; the list stays null if that
 * key is absent.
 */
using VALBETRA.Core.Units.Associations.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VALBETRA.Core.Units.Associations.DTO.Tenants
{
    public class GetTenantsResponse
    {
        [JsonProperty(PropertyName = "values")]
        public List<Tenant> Tenants;
    }
}
