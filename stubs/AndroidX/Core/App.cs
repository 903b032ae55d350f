// Stand-in of the AndroidX libraries (core), written for this project: a notification's builder, which keeps what
// the notification shows and builds it with its title and text.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    public partial class NotificationCompat : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId)
            {
                ChannelId = channelId;
            }

            public string ChannelId { get; }

            public string ContentTitle { get; private set; }

            public string ContentText { get; private set; }

            public Style Style { get; private set; }

            public Builder SetContentTitle(string title)
            {
                ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                ContentText = text;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                Style = style;
                return this;
            }

            /// <summary>
            /// Only the title and text reach the built notification; the channel id and style stay
            /// out, unlike AndroidX, whose built notification carries both.
            /// </summary>
            public Notification Build()
            {
                var notification = new Notification();
                notification.Extras.PutString(Notification.ExtraTitle, ContentTitle);
                notification.Extras.PutString(Notification.ExtraText, ContentText);
                return notification;
            }
        }

        public abstract partial class Style : Java.Lang.Object
        {
        }

        public partial class BigPictureStyle : Style
        {
            public Bitmap Picture { get; private set; }

            public BigPictureStyle BigPicture(Bitmap b)
            {
                Picture = b;
                return this;
            }
        }
    }
}
