/*
 * Presents FinancesSelectBuildingViewModel through the finances_select_building_view layout as a
 * portrait-only MvvmCross activity on BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "FinancesSelectBuildingActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class FinancesSelectBuildingActivity : BaseToolbarActivity<FinancesSelectBuildingViewModel>
    {
        protected override int LayoutId => Resource.Layout.finances_select_building_view;
    }
}
