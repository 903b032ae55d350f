/*
 * Body for the refresh-token post. It sends TimelessToken under the key refreshToken, along with
 * the client id, client type and device id.
 */
using VALBETRA.Core.Units.Authorization.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class RefreshTokenData
    {
        [JsonProperty("refreshToken")] public string TimelessToken;
        [JsonProperty("clientId")] public ClientId ClientId;
        [JsonProperty("clientType")] public ClientType ClientType;
        [JsonProperty("deviceId")] public string DeviceId;

        /// <summary>
        /// The order of the assignments does not matter, since each argument sets only its own
        /// field.
        /// </summary>
        public RefreshTokenData(string timelessToken, ClientId clientId, ClientType clientType, string deviceId)
        {
            DeviceId = deviceId;
            ClientId = clientId;
            ClientType = clientType;
            TimelessToken = timelessToken;
        }
    }
}
