// Stand-in of Mono.Android (the Android host), written for this project: a notification, whose extras carry its
// title and text, and the notification manager, which shows it on the device (ActivityThread.Notifications).
using Android.OS;

namespace Android.App
{
    public partial class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras { get; } = new Bundle();
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        public void Notify(int id, Notification notification) => ActivityThread.Notify(notification);
    }
}
