/*
 * Presents PrivacyPolicyViewModel through the activity_privacy_policy layout as a portrait-only
 * MvvmCross activity built on BaseAuthorizationActivity, not the toolbar base, with no code of its
 * own.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Authorization
{
    /// <summary>
    /// The link to the privacy policy.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PrivacyPolicyActivity : BaseAuthorizationActivity<PrivacyPolicyViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_privacy_policy;
    }
}
