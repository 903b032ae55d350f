/*
 * Opens the LiqPay payment page, taken from the view model's LiqPayUrl, in a Custom Tab as soon as
 * the activity is created. OnCreate gives the tab a set toolbar color for the light scheme and
 * enables URL bar hiding. It pins the tab to Chrome when IsChromeAvailable finds that app
 * installed and enabled, then launches it. NoHistory keeps this activity out of the back stack
 * once the user leaves it.
 */
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.Browser.CustomTabs;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "LiqPayWebViewActivity", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class LiqPayWebViewActivity : BaseInnerActivity<LiqPayWebViewModel>
    {
        #region Fields

        private const string ChromePackageName = "com.android.chrome";

        #endregion

        #region Properties

        protected override int LayoutId => Resource.Layout.activity_liqpay;

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.act_utilities_background);

            var builder = new CustomTabsIntent.Builder();
            var colorSchemeParams = new CustomTabColorSchemeParams.Builder();
            colorSchemeParams.SetToolbarColor(global::Android.Graphics.Color.ParseColor("#17779C"));

            var defaultColors = colorSchemeParams.Build();
            builder.SetColorSchemeParams(CustomTabsIntent.ColorSchemeLight, defaultColors);

            builder.SetUrlBarHidingEnabled(true);

            var customTabsIntent = builder.Build();
            // Without SetPackage the system chooses which browser handles the tab. The package is
            // pinned only when the check reports Chrome as usable.
            if (IsChromeAvailable())
            {
                customTabsIntent.Intent.SetPackage(ChromePackageName);
            }

            customTabsIntent.LaunchUrl(this, global::Android.Net.Uri.Parse(ViewModel?.LiqPayUrl));
        }

        /// <summary>
        /// GetApplicationInfo throws when the package is not installed, and the catch turns that
        /// into false. An installed Chrome that is disabled also gives false.
        /// </summary>
        private bool IsChromeAvailable()
        {
            try
            {
                var pm = global::Android.App.Application.Context.PackageManager;
                global::Android.Content.PM.ApplicationInfo ai;
                // From Tiramisu (API 33) the flags are passed as ApplicationInfoFlags. Older
                // versions use the int-flag overload, whose deprecation warning is suppressed
                // around the call.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                {
                    ai = pm.GetApplicationInfo(ChromePackageName, PackageManager.ApplicationInfoFlags.Of(0));
                }
                else
                {
#pragma warning disable CA1422
                    ai = pm.GetApplicationInfo(ChromePackageName, PackageInfoFlags.MetaData);
#pragma warning restore CA1422
                }

                if (ai != null && ai.Enabled)
                    return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return false;
        }

        #endregion
    }
}
