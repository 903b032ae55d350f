/*
 * Ways a voting result is counted: by count, by square or by weight.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Publications.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum VotingType
    {
        BY_COUNT,
        BY_SQUARE,
        BY_WEIGHT
    }
}
