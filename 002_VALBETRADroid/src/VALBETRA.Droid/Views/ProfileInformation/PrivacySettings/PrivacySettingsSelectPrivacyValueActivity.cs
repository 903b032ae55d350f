/*
 * Shows the screen for choosing a privacy value for PrivacySettingsSelectPrivacyValueViewModel
 * using privacy_settings_select_value_activity_layout. It differs from the home screen only by its
 * transparent toolbar background.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation.PrivacySettings
{
    [MvxActivityPresentation]
    [Activity(
        Label = "PrivacySettingsContactsDateActivity",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class PrivacySettingsSelectPrivacyValueActivity : BaseInnerActivity<PrivacySettingsSelectPrivacyValueViewModel>
    {
        protected override int LayoutId => Resource.Layout.privacy_settings_select_value_activity_layout;

        /// <summary>
        /// The transparent toolbar lets the layout behind it show through.
        /// </summary>
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // Zero elevation removes the action bar shadow, which would otherwise stand out
            // against the transparent toolbar.
            SupportActionBar.Elevation = 0f;
        }
    }
}
