/*
 * Presents TransactionDetailsViewModel through the transaction_details_view layout as a
 * portrait-only MvvmCross activity on BaseToolbarActivity, with no code of its own.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "TransactionDetailsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class TransactionDetailsActivity : BaseToolbarActivity<TransactionDetailsViewModel>
    {
        protected override int LayoutId => Resource.Layout.transaction_details_view;
    }
}
