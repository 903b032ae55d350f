using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.ProfileInformation;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation
{
    /// <summary>
    /// Which notifications the user gets, the quiet hours, and a check that notifications arrive.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class NotificationSettingsActivity : BaseInnerActivity<NotificationSettingsViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_notification_settings;
    }
}
