/*
 * Reads a user id from the JSON key "id" into the UserId field.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Tenants
{
    public class CheckUserResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string UserId;
    }
}
