/*
 * Subject areas of a customer task; values run from 0 (WATER) to 9 (OTHER) in declaration order.
 */
using System.Text.Json.Serialization;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Associations.Enums.CustomerService
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CustomerTaskType
    {
        WATER,
        ELECTRICITY,
        HEATING,
        GAS,
        BUILDING,
        BUILDING_AREA,
        SECURITY,
        ADMINISTRATION,
        ACCOUNTING,
        OTHER
    }
}
