/*
 * Shows an association's finance summary and makes its credit and debit amounts tappable. Both run
 * ShowArticlesCommand and are told apart by the PaymentDirection passed as the parameter, bound
 * once the base OnCreate has run.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "FinanceAssociationActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class FinanceAssociationActivity : BaseToolbarActivity<FinanceAssociationViewModel>
    {
        protected override int LayoutId => Resource.Layout.finance_association_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var set = CreateBindingSet();
            // The credit amount passes CREDIT and the debit amount passes DEBIT, so the view model
            // learns which side's articles to show.
            set.Bind(FindViewById<View>(Resource.Id.tvCreditAmount)).For("Click").To(vm => vm.ShowArticlesCommand).CommandParameter(PaymentDirection.CREDIT);
            set.Bind(FindViewById<View>(Resource.Id.tvDebitAmount)).For("Click").To(vm => vm.ShowArticlesCommand).CommandParameter(PaymentDirection.DEBIT);
            set.Apply();
        }
    }
}
