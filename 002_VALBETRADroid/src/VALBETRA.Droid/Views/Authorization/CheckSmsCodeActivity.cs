using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Authorization
{
    /// <summary>
    /// The confirmation code sent to the phone: typed in, sent again, or asked for by a call.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class CheckSmsCodeActivity : BaseAuthorizationActivity<CheckSmsCodeViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_check_sms_code;
    }
}
