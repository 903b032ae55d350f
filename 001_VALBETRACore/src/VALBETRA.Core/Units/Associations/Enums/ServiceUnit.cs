/*
 * Billing bases for a service, numbered in declaration order from PER_SQUARE (0) to PER_APARTMENT
 * (7).
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ServiceUnit
    {
        PER_SQUARE,
        PER_MONTH,
        PER_LIVING,
        PER_REGISTERED,
        PER_SIZE,
        PER_LIVING_SIZE,
        PER_HEATING_SIZE,
        PER_APARTMENT
    }
}
