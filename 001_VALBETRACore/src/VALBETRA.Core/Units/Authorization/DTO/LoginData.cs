/*
 * Request body posted by Login, with every field serialized under a camelCase key. DeviceId also
 * feeds the request headers, so it is sent both in the body and in the headers.
 */
using VALBETRA.Core.Units.Authorization.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class LoginData
    {
        [JsonProperty("clientId")] public ClientId ClientId;
        [JsonProperty("clientType")] public ClientType ClientType;
        [JsonProperty("code")] public string Code;
        [JsonProperty("deviceId")] public string DeviceId;
        [JsonProperty("firstName")] public string FirstName;
        [JsonProperty("lastName")] public string LastName;
        [JsonProperty("login")] public string Login;
        [JsonProperty("password")] public string Password;
    }
}
