/*
 * The JSON keys differ from the field names: refreshToken maps to TimelessToken, accessToken to
 * Token, and version to CriticalVersion.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class AuthorizationResponse
    {
        [JsonProperty("refreshToken")] public string TimelessToken;
        [JsonProperty("accessToken")] public string Token;
        [JsonProperty("version")] public string CriticalVersion;
    }
}
