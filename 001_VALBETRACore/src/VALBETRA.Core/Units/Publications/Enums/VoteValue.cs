/*
 * A member's vote choice. UNDEFINED is declared first and is therefore the zero default value.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Publications.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum VoteValue
    {
        UNDEFINED,
        ABSTAINED,
        FOR,
        AGAINST
    }
}
