/*
 * Shows the debtors list and, after the base OnCreate, binds three sort buttons to
 * ChangeListSortingCommand: by apartment, by debt descending and by debt ascending.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.Finances;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "DebtorsListActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class DebtorsListActivity : BaseToolbarActivity<DebtorsListViewModel>
    {
        protected override int LayoutId => Resource.Layout.debtors_list_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var set = CreateBindingSet();
            // Each button passes its own DebtorsSortingType, so one command handles all three
            // orders. Adding an order takes a new button id here and a new enum value.
            set.Bind(FindViewById<View>(Resource.Id.btnSortByApartment)).For("Click").To(vm => vm.ChangeListSortingCommand).CommandParameter(DebtorsSortingType.APARTMENT);
            set.Bind(FindViewById<View>(Resource.Id.btnSortByDebtDesc)).For("Click").To(vm => vm.ChangeListSortingCommand).CommandParameter(DebtorsSortingType.DEBT_DESC);
            set.Bind(FindViewById<View>(Resource.Id.btnSortByDebtAsc)).For("Click").To(vm => vm.ChangeListSortingCommand).CommandParameter(DebtorsSortingType.DEBT_ASC);
            set.Apply();
        }
    }
}
