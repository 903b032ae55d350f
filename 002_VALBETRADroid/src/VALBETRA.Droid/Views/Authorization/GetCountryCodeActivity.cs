using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Authorization
{
    /// <summary>
    /// The countries whose phone codes the sign-in takes: the one chosen goes back to it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GetCountryCodeActivity : BaseAuthorizationActivity<GetCountryCodeViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_get_country_code;
    }
}
