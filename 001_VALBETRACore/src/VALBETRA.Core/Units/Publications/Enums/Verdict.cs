/*
 * Verdict values for a publication. UNDEFINED is declared first, so it is zero and the default.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;


namespace VALBETRA.Core.Units.Publications.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum Verdict
    {
        UNDEFINED,
        NOT_ACCEPTED,
        ACCEPTED
    }
}
