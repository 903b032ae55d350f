/*
 * Utility kinds: cold and hot water, gas, electricity, heating and maintenance, numbered 0 to 5 in
 * order.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum UtilityType
    {
        COLD_WATER,
        HOT_WATER,
        GAS,
        ELECTRICITY,
        HEATING,
        MAINTENANCE //Тех. Обслуживание
    }
}
