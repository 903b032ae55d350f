/*
 * Presents BillOperationsViewModel through the bill_operations_view layout as a portrait-only
 * MvvmCross activity on BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "BillOperationsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class BillOperationsActivity : BaseToolbarActivity<BillOperationsViewModel>
    {
        protected override int LayoutId => Resource.Layout.bill_operations_view;
    }
}
