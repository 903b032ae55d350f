/*
 * Categories of notification settings. JSON conversion goes through DefaultUnknownEnumConvert,
 * like the other notification enums.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Notifications.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum NotificationSettingsType
    {
        MESSENGER,
        PUBLICATIONS,
        UTILITY_BILLS
    }
}
