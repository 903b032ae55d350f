/*
 * Models the JSON exchanged to send a test push to one device token: a request carrying the same
 * localized title and body twice, once as a data block and once as a notification block, and a
 * response read for its success count.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using Newtonsoft.Json;

namespace VALBETRA.Core.Common.DTO.PushNotifications
{
    public class SendTestPushRequest
    {
        /// <summary>
        /// The data block also carries the default Android channel name from app settings and a
        /// "high" priority; the notification block sets only title and body, leaving the other two
        /// null.
        /// </summary>
        public SendTestPushRequest(string pushToken)
        {
            PushToken = pushToken;

            NotificationData = new PushNotificationData
            {
                Title = Translator.GetText("PushNotification.Test.Title"),
                Body = Translator.GetText("PushNotification.Test.Body"),
                ChanelId = AppSettings.AndroidDefaultChanelName,
                Priority = "high"
            };

            NotificationData2 = new PushNotificationData
            {
                Title = Translator.GetText("PushNotification.Test.Title"),
                Body = Translator.GetText("PushNotification.Test.Body")
            };
        }

        /// <summary>
        /// Serialized as "to", the target device token stored exactly as given.
        /// </summary>
        [JsonProperty(PropertyName = "to")]
        public string PushToken { get; set; }

        [JsonProperty(PropertyName = "data")]
        public PushNotificationData NotificationData { get; set; }

        [JsonProperty(PropertyName = "notification")]
        public PushNotificationData NotificationData2 { get; set; }
    }

    public class PushNotificationData
    {
        [JsonProperty(PropertyName = "body")]
        public string Body { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "android_channel_id")]
        public string ChanelId { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }
    }

    public class SendTestPushResponse
    {
        /// <summary>
        /// Holds the integer "success" field of the reply.
        /// </summary>
        [JsonProperty(PropertyName = "success")]
        public int Success { get; set; }
    }
}
