/*
 * Launcher activity that shows the splash layout and sets the static IsStarted flag to record that
 * the app was launched. It closes itself when the app was already started or its task was brought
 * to front. Push notification data in intents is passed to the push plugin both on new intents and
 * on destruction.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.SplashScreen;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;

namespace VALBETRA.Droid.Views
{
    [Activity(
        MainLauncher = true,
        Theme = "@style/Valbetra.SplashScreenTheme",
        LaunchMode = LaunchMode.SingleTask,
        ScreenOrientation = ScreenOrientation.Portrait,
        NoHistory = true)]
    public class SplashScreenActivity : MvxSplashScreenActivity
    {
        /// <summary>
        /// Set to true on creation and never reset here, so it stays true for the rest of the
        /// process; DynamicLinksActivity reads it.
        /// </summary>
        public static bool IsStarted { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SplashScreen.InstallSplashScreen(this);

            var view = LayoutInflater.Inflate(Resource.Layout.splash_screen, null);
            SetContentView(view);

            IsStarted = true;

            // An intent with BroughtToFront means an existing task was reopened, so the splash
            // closes at once.
            if (Intent.Flags.HasFlag(ActivityFlags.BroughtToFront))
            {
                Finish();
                return;
            }

            if (Mvx.IoCProvider.TryResolve(out IMvxAppStart start))
            {
                if (start.IsStarted)
                {
                    Finish();
                }
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            FirebasePushNotificationManager.ProcessIntent(this, intent, doNotParseFCMNotification: true);
            Finish();
        }

        protected override void OnDestroy()
        {
            // Processes the launch intent on destruction, which NoHistory brings about as soon as
            // the user leaves this screen.
            FirebasePushNotificationManager.ProcessIntent(this, Intent, doNotParseFCMNotification: true);
            base.OnDestroy();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Forwards permission results to Xamarin.Essentials so its permission requests
            // complete; the base is not called.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
