/*
 * Audience levels a privacy setting can take, from ONLY_ME to SELECTED_GROUPS, JSON-converted by
 * DefaultUnknownEnumConvert.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum PrivacyValue
    {
        ONLY_ME,
        MY_ASSOCIATION,
        MY_GROUPS,
        SELECTED_GROUPS
    }
}
