/*
 * Inner activity that inflates its own layout, hides the toolbar once the base setup has run, and
 * sets the root layout's background from the view model's ViewType.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.ViewModels;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views
{
    /// <summary>
    /// Details View Activity
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Label = "EmptyViewDetailsActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmptyViewDetailsActivity : BaseInnerActivity<EmptyViewDetailsViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_empty_view_details;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = Android.Views.ViewStates.Gone;
            // SetBackgroundResource takes a resource id, so GetMainGradient maps the current
            // ViewType to a drawable id.
            ViewLayout.SetBackgroundResource(ViewModel.ViewType.GetMainGradient());
        }
    }
}
