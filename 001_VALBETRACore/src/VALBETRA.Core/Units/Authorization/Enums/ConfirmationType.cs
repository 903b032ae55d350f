/*
 * How a login is confirmed: SMS, password, call or IVR; SMS is zero.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Authorization.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ConfirmationType
    {
        SMS,
        PASSWORD,
        CALL,
        IVR
    }
}
