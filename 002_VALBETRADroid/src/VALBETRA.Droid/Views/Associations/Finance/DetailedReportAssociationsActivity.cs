/*
 * Presents DetailedReportAssociationsViewModel through the detailed_report_associations_view
 * layout as a portrait-only MvvmCross activity on BaseToolbarActivity; the view model does all the
 * work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "DetailedReportAssociationsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class DetailedReportAssociationsActivity : BaseToolbarActivity<DetailedReportAssociationsViewModel>
    {
        protected override int LayoutId => Resource.Layout.detailed_report_associations_view;
    }
}
