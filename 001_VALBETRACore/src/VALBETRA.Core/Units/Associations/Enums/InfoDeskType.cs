/*
 * Kinds of info desk contact entry: phone, link, address or email, serialized through
 * DefaultUnknownEnumConvert.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum InfoDeskType
    {
        PHONE,
        LINK,
        ADDRESS,
        EMAIL
    }
}
