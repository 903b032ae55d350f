using System;
using Android.App;
using Android.Content;
using Android.Net;
using VALBETRA.Core;
using VALBETRA.Core.PlatformAbstractions;
using MvvmCross;
using Plugin.CurrentActivity;
using System.Threading.Tasks;
using Uri = Android.Net.Uri;

namespace VALBETRA.Droid.Services
{
    public class DroidMapNavigationService : IMapNavigationService
    {
        public Task<bool> Navigate(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                // Null or blank becomes an empty query so Replace below cannot throw.
                address = string.Empty;
            }

            // clean address string for query string format
            address = address.Replace(" ", "+");

            var uri = $"https://www.google.com/maps/search/?api=1&query={address}";

            // 1. Try to handle explicit Google Maps URI
            var googleMapsIntent = new Intent(Intent.ActionView, Uri.Parse(uri));
            // Pinning the Maps activity skips the app chooser. If Maps is not installed, TryIntent
            // returns false and the implicit options are tried.
            googleMapsIntent.SetClassName("com.google.android.apps.maps", "com.google.android.maps.MapsActivity");
            if (TryIntent(googleMapsIntent))
            {
                return Task.FromResult(true);
            }


            // 2. Try to handle implicit URI
            //  1) Option 1
            //      Invoke application dialog to let user choose between 
            //      registered map apps
            var mapIntent = string.Format("geo:0,0?q={0}", address);
            // The geo scheme lets any installed map app answer.
            var implicitIntent = new Intent(Intent.ActionView, Uri.Parse(mapIntent));
            if (TryIntent(implicitIntent))
            {
                return Task.FromResult(true);
            }

            //  2) Option 2
            //      This is implicit too, the scheme is the main parameter where the OS
            //      looks to see if any app can handle it.
            var geoData = new Intent(Intent.ActionView, Uri.Parse(uri));
            // Same https URI without a class name, so a browser can open it as a last resort.
            if (TryIntent(geoData))
            {
                return Task.FromResult(true);
            }

            // no way to handle the uri scheme
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns false only for ActivityNotFoundException. Other exceptions reach the caller.
        /// </summary>
        private bool TryIntent(Intent intent)
        {
            try
            {
                intent.SetFlags(ActivityFlags.ClearTop);
                // NewTask is needed because the activity is started from the application context,
                // not from an activity.
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }
    }
}
