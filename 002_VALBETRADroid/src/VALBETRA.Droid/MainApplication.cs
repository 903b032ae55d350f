/*
 * Android application class that starts the MvvmCross app with its Setup and core App. It then
 * initializes the libraries the rest of the app relies on: current-activity tracking,
 * Xamarin.Essentials, Firebase push notifications with the app's own handler, and App Center
 * analytics.
 */
using System;
using Android.App;
using Android.Runtime;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Platforms.Android.Core;
using Plugin.CurrentActivity;
using Plugin.FirebasePushNotification;
using VALBETRA.Core;
using VALBETRA.Droid.Services.PushNotifications;

namespace VALBETRA.Droid
{
    [Application]
    public class MainApplication : MvxAndroidApplication<Setup, App>
    {
        private const string AppCenterSecret = "<APP_CENTER_SECRET>";

        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);
            Xamarin.Essentials.Platform.Init(this);
            // false keeps the existing push token instead of resetting it.
            FirebasePushNotificationManager.Initialize(this, false);
            CrossFirebasePushNotification.Current.NotificationHandler = new DroidPushNotificationHandler();
            AppCenter.Start(AppCenterSecret, typeof(Analytics));
        }
    }
}
