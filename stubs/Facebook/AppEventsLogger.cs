// Stand-in of the Facebook SDK's app events (Xamarin.Facebook.AppEvents), written for this project: there is no
// Facebook service here, so logged events are accepted and go nowhere.
using Android.Content;
using Android.OS;

namespace Xamarin.Facebook.AppEvents
{
    public partial class AppEventsLogger : Java.Lang.Object
    {
        private AppEventsLogger()
        {
        }

        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();

        public void LogEvent(string eventName, Bundle parameters)
        {
        }
    }
}
