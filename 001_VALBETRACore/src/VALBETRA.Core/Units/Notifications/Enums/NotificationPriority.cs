/*
 * Notification priority levels, read and written as JSON through the DefaultUnknownEnumConvert
 * converter.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Notifications.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum NotificationPriority
    {
        HIGH,
        MIDDLE,
        LOW
    }
}
