/*
 * Task statuses with explicit numbers; CANCELED is 1, so numeric order differs from declaration
 * order.
 */
using System.Text.Json.Serialization;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Associations.Enums.CustomerService
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CustomerTaskStatus
    {
        NEW = 0,
        IN_PROGRESS = 2,
        DONE = 3,
        CANCELED = 1
    }
}
