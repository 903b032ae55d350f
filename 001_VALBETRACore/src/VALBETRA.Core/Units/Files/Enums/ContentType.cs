/*
 * Message content kinds; DATE is -1 while the rest run upward from 0, each value pinned
 * explicitly.
 */
using VALBETRA.Core.Units.Network.JsonConverters;

using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Files.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ContentType
    {
        DATE = -1, 
        TEXT = 0,
        PHOTO = 1,
        FILE = 2,
        POST = 3,
        SYSTEM = 4
    }
}
