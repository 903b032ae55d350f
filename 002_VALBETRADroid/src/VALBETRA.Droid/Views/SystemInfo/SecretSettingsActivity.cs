/*
 * Inner activity shown through MvvmCross presentation that adds nothing beyond its base: it names
 * the activity_secret_settings layout, with the main theme and portrait orientation.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.SystemInfo;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.SystemInfo
{
    [MvxActivityPresentation]
    [Activity(
        Label = "SecretSettingsActvity",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SecretSettingsActvity : BaseInnerActivity<SecretSettingsViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_secret_settings;
    }
}
