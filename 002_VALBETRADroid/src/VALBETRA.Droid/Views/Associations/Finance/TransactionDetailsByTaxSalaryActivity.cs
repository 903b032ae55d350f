/*
 * Presents TransactionDetailsByTaxSalaryViewModel through the
 * transaction_details_by_tax_salary_view layout as a portrait-only MvvmCross activity on
 * BaseToolbarActivity; the view model does all the work.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "TransactionDetailsByTaxSalaryActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class TransactionDetailsByTaxSalaryActivity : BaseToolbarActivity<TransactionDetailsByTaxSalaryViewModel>
    {
        protected override int LayoutId => Resource.Layout.transaction_details_by_tax_salary_view;
    }
}
