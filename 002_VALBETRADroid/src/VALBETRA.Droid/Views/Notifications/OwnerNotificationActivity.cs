/*
 * Shows a single owner notification. It hides the base toolbar, recolors the screen for this view
 * and passes the notification id from the launching intent to the view model. The activity is
 * single-top, so a repeat launch while it is on top arrives in OnNewIntent instead of creating a
 * new instance. Both OnCreate and OnNewIntent go through HandleIntent, so either path reloads the
 * view model.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Notifications
{
    [MvxActivityPresentation]
    [Activity(Label = nameof(OwnerNotificationActivity), Theme = "@style/Valbetra.TransparentStatusActionBar", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OwnerNotificationActivity : BaseToolbarActivity<OwnerNotificationViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_owner_notification;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundColor(Resource.Color.colorBackgroundUser.GetColorFromResources());
            FindViewById<TextView>(Resource.Id.tb_title).SetTextColor(Resource.Color.colorBackgroundButtonForeground.GetColorFromResources());
            ColorFilterExtensions.SetColorFilter(FindViewById<ImageView>(Resource.Id.iv_back), Resource.Color.colorContorlAccent);
            // Status-bar icons are dark in light mode and light in dark mode.
            new WindowInsetsControllerCompat(Window, Window?.DecorView).AppearanceLightStatusBars = !DarkModeExtensions.IsDarkMode();

            HandleIntent(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replacing Intent makes later reads of Intent return the newest launch rather than
            // the first one.
            Intent = intent;
            HandleIntent(intent);
        }

        private void HandleIntent(Intent intent)
        {
            // If the extra is absent, GetStringExtra returns null, and that null is passed on to
            // ReloadView unchanged.
            var notificationId = intent.GetStringExtra("notificationId");
            ViewModel.ReloadView(notificationId);
        }
    }
}
