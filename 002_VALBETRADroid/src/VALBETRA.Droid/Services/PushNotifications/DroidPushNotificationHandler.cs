/*
 * Customises Firebase push handling in two ways. Message and group notifications for the
 * conversation that is currently open are dropped. Notifications that carry an image get a
 * big-picture style.
 */
using Android.Graphics;

using AndroidX.Core.App;

using Plugin.FirebasePushNotification;

using System.Collections.Generic;

using MvvmCross;

using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Droid.Services.PushNotifications
{
    public partial class DroidPushNotificationHandler : DefaultPushNotificationHandler
    {
        public override void OnReceived(IDictionary<string, object> parameters)
        {
            // Only MESSAGE or GROUP payloads whose id equals the open conversation's id are
            // suppressed. Everything else, including payloads without a type or id, goes to the
            // base handler.
            if (parameters.TryGetValue("type", out object type))
            {
                if (type as string == "MESSAGE" ||
                    type as string == "GROUP")
                {
                    if (parameters.TryGetValue("id", out object id))
                    {
                        var openedConversationService = Mvx.IoCProvider.Resolve<IOpenedConversationService>();
                        // A non-string id becomes null here and so matches a null ConversationId.
                        if (openedConversationService.ConversationId == id as string)
                        {
                            // Do not send push neither panel, cause messenger is opened
                            return;
                        }
                    }
                }
            }
            base.OnReceived(parameters);
        }

        public override void OnBuildNotification(NotificationCompat.Builder notificationBuilder, IDictionary<string, object> parameters)
        {
            // Without an image key, or when no bitmap is obtained, no style is set. A non-string
            // image value throws at the cast.
            if (!parameters.TryGetValue("image", out object imageUrl))
                return;

            var bitmap = GetBitmapFromUrl((string)imageUrl);
            if (bitmap == null)
                return;

            notificationBuilder.SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(bitmap));
        }
    }

}
