/*
 * Presents RegistrationViewModel through the activity_registration layout on
 * BaseAuthorizationActivity, locked to portrait. AdjustResize shrinks the window when the soft
 * keyboard opens, so the form's fields stay reachable.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Authorization
{
    /// <summary>
    /// A new user's name and password, after the phone is confirmed.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class RegistrationActivity : BaseAuthorizationActivity<RegistrationViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_registration;
    }
}
