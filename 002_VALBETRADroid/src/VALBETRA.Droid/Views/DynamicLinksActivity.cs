/*
 * Receives https deep links, asks Firebase Dynamic Links to resolve the incoming intent and routes
 * the result. Payment links reopen a utilities screen, links with an associationId go to the
 * address-link service, and anything else just closes. The activity keeps no history and closes
 * itself on every handled path, relaunching the splash screen when SplashScreenActivity.IsStarted
 * shows the app was not running yet.
 */
using Android.App;
using Android.Gms.Tasks;
using Firebase.DynamicLinks;
using Android.Content;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Droid.Views.Associations.Utilities;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using System.Threading.Tasks;
using MvvmCross;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;

namespace VALBETRA.Droid.Views
{
    [Activity(
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        NoHistory = true,
        Exported = true)]
    [IntentFilter(
        new string[] { Android.Content.Intent.ActionView },
        Categories = new string[]
        {
            Intent.CategoryDefault,
            Intent.CategoryBrowsable
        },
        DataScheme = "https",
        DataHost = "deeplinks.example",
        AutoVerify = true)]
    public class DynamicLinksActivity : MvxActivity,
        IOnSuccessListener,
        IOnFailureListener
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            HandleDynamicLink(Intent);
        }

        // Handles links that arrive while this activity is still alive, resolving each intent the
        // same way as at creation.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            HandleDynamicLink(intent);
        }

        private void HandleDynamicLink(Intent intent)
        {
            // Passing this as the activity ties both listeners to its lifecycle; the result
            // arrives later in OnSuccess or OnFailure.
            FirebaseDynamicLinks.Instance.GetDynamicLink(intent)
                .AddOnSuccessListener(this, this)
                .AddOnFailureListener(this, this);
        }

        public async void OnSuccess(Java.Lang.Object result)
        {
            try
            {
                // This is read before any Finish call because a false value decides both whether
                // the splash screen is relaunched and whether the service call is delayed.
                bool started = SplashScreenActivity.IsStarted;

                if (result is not PendingDynamicLinkData data)
                {
                    Finish(started);
                    return;
                }

                var deepLink = data.Link;

                var type = deepLink.GetQueryParameter("type");

                if (type == "payment")
                {
                    // Payment links skip the splash check. They always open the apartments list
                    // when the multiple-apartments payment flag is set, otherwise the single
                    // utilities screen.
                    Finish();

                    if (LiqPayRedirectHelper.PayFromMultipleApartments)
                    {
                        Intent intent = new Intent(this, typeof(UtilitiesApartmentsActivity));
                        StartActivity(intent);
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(UtilitiesActivity));
                        StartActivity(intent);
                    }

                    return;
                }

                var associationId = deepLink.GetQueryParameter("associationId");

                if (string.IsNullOrWhiteSpace(associationId))
                {
                    Finish(started);

                    return;
                }

                Finish(started);

                // If the app was not running, Finish(started) has just launched the splash screen,
                // so the service is called after a two-second wait instead of at once.
                if (started)
                {
                    Mvx.IoCProvider!.Resolve<IHandleAddressFromDynamicLinkService>().HandleAddressDynamicLink(associationId);
                }
                else
                {
                    await Task.Delay(2000);
                    Mvx.IoCProvider!.Resolve<IHandleAddressFromDynamicLinkService>().HandleAddressDynamicLink(associationId);
                }
            }
            catch (Java.Lang.Exception)
            {
            }
        }

        // A resolution failure closes this activity and always starts the splash screen, whatever
        // IsStarted says.
        public void OnFailure(Java.Lang.Exception e)
        {
            Finish();
            StartActivity(new Intent(this, typeof(SplashScreenActivity)));
        }

        private void Finish(bool started)
        {
            Finish();

            if (!started)
            {
                StartActivity(new Intent(this, typeof(SplashScreenActivity)));
            }
        }
    }
}
