/*
 * Settlement kind for a property address: city, town or village; CITY is zero.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.PropertyApply
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CityType
    {
        CITY,
        TOWN,
        VILLAGE
    }
}
