using System;
using System.Net.Http;
using Android.Graphics;

namespace VALBETRA.Droid.Services.PushNotifications
{
    public partial class DroidPushNotificationHandler
    {
        /// <summary>
        /// Downloads the picture a push notification links to; null when it can't be had.
        /// </summary>
        private static Bitmap GetBitmapFromUrl(string url)
        {
            try
            {
                using var client = new HttpClient();
                using var stream = client.GetStreamAsync(url).GetAwaiter().GetResult();
                return BitmapFactory.DecodeStream(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
