/*
 * Has the same name and search-association fields as CallStatusData, without the call status.
 * CheckConfirmationCode returns it.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class CheckSmsCodeResponse
    {
        [JsonProperty("firstName")] public string FirstName;
        [JsonProperty("lastName")] public string LastName;
        [JsonProperty("searchAssociationRequired")]
        public bool SearchAssociationRequired;
    }
}
