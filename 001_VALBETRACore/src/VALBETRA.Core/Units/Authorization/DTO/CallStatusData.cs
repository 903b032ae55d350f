/*
 * Holds a first and last name, a search-association flag and a CallStatus value, each read from
 * its camelCase JSON key.
 */
using VALBETRA.Core.Units.Authorization.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class CallStatusData
    {
        [JsonProperty("firstName")] public string FirstName;
        [JsonProperty("lastName")] public string LastName;
        [JsonProperty("searchAssociationRequired")]
        public bool SearchAssociationRequired;
        [JsonProperty("callStatus")] public CallStatus CallStatus;
    }
}
