/*
 * Lists conversation kinds, with DefaultUnknownEnumConvert named as the Newtonsoft.Json converter;
 * PERSONAL is 0 by position.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ConversationType
    {
        PERSONAL,
        SYSTEM,
        CUSTOM,
        PUBLIC
    }
}
