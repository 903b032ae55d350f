/*
 * Kinds of user contact entry, converted to and from JSON by DefaultUnknownEnumConvert.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum UserContactType
    {
        PHONE,
        EMAIL
    }
}
