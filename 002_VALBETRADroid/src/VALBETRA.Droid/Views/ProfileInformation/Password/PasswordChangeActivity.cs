/*
 * Hosts ChangePasswordViewModel as a portrait BaseInnerActivity screen with a transparent toolbar.
 * AdjustResize shrinks the window when the soft keyboard opens, so the keyboard does not cover the
 * form.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.ViewModels.ProfileInformation.Password;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation.Password
{
    [MvxActivityPresentation]
    [Activity(Label = "ChangePasswordActivity", Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class PasswordChangeActivity : BaseInnerActivity<ChangePasswordViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_change_password;
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Setting elevation to 0 removes the action bar's shadow. This runs after
            // base.OnCreate, so SupportActionBar is available.
            SupportActionBar.Elevation = 0;
        }
    }
}
