/*
 * Body for device registration, holding one push token serialized as pushToken.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class RegisterDeviceData
    {
        [JsonProperty("pushToken")]
        public string PushToken;

        public RegisterDeviceData(string pushToken)
        {
            PushToken = pushToken;
        }
    }
}
