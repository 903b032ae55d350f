/*
 * Presents WelcomeScreenViewModel through the activity_welcome_screen layout as a portrait-only
 * MvvmCross activity built directly on BaseActivity, without a toolbar or authorization base.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Authorization
{
    /// <summary>
    /// The first start's welcome: on to the sign-in.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WelcomeScreenActivity : BaseActivity<WelcomeScreenViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_welcome_screen;
    }
}
