/*
 * Resource-type selection screen: a bound layout shown under the inner-screen toolbar, with no
 * screen-specific logic.
 */
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Counters
{
    [MvxActivityPresentation]
    [Activity(Label = "ChooseResourceTypeActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Theme = "@style/Valbetra.MainTheme")]
    public class SelectResourceTypeActivity : BaseInnerActivity<SelectResourceTypeViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_select_resource_type;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Overrides BaseInnerActivity's 4dp action bar elevation, so it must come after
            // base.OnCreate.
            SupportActionBar.Elevation = 0;
        }
    }
}
