/*
 * Presents UtilitiesApartmentsViewModel through the utilities_apartments_view layout as a
 * portrait-only MvvmCross activity on BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "UtilitiesApartmentsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class UtilitiesApartmentsActivity : BaseToolbarActivity<UtilitiesApartmentsViewModel>
    {
        protected override int LayoutId => Resource.Layout.utilities_apartments_view;
    }
}
