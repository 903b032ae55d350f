/*
 * Data shape for a local notification, mapping the camelCase JSON keys for title, body and image
 * to fields.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Handlers.Models
{
    public class LocalNotificationData
    {
        [JsonProperty(PropertyName = "notificationTitle")]
        public string NotificationTitle;

        [JsonProperty(PropertyName = "notificationBody")]
        public string NotificationBody;

        [JsonProperty(PropertyName = "notificationImage")]
        public string NotificationImage;
    }
}
