/*
 * Presents UtilitiesViewModel through the utilities_view layout as a portrait-only MvvmCross
 * activity on BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "UtilitiesActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class UtilitiesActivity : BaseToolbarActivity<UtilitiesViewModel>
    {
        protected override int LayoutId => Resource.Layout.utilities_view;
    }
}
