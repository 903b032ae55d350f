/*
 * Task priority, NORMAL or HIGH; NORMAL is zero, so an unset field reads as NORMAL.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.CustomerService
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CustomerTaskPriority
    {
        NORMAL,
        HIGH
    }
}
