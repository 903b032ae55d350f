/*
 * Call status values; FAILED is zero, so a default-initialised field reads as FAILED, not UNKNOWN.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CallStatus
    {
        FAILED,
        SUCCESS,
        NO_IVR,
        WRONG_IVR,
        UNKNOWN
    }
}
