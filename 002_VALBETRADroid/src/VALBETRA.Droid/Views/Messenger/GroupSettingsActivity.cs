using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// A group chat's settings: its photo, name and notifications, its members, clearing and deleting it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class GroupSettingsActivity : BaseInnerActivity<GroupSettingsViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_group_settings;
    }
}
