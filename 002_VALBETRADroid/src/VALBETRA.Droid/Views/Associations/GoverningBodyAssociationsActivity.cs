/*
 * Presents GoverningBodyAssociationsViewModel through the governing_body_associations_view layout
 * as a portrait-only MvvmCross activity on BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations
{
    [MvxActivityPresentation, Activity(Label = "GoverningBodyAssociationsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class GoverningBodyAssociationsActivity : BaseToolbarActivity<GoverningBodyAssociationsViewModel>
    {
        protected override int LayoutId => Resource.Layout.governing_body_associations_view;
    }
}
