/*
 * Bottom-sheet fragment for AccountDetailsViewModel that adds no behaviour of its own; it only
 * overrides LayoutId so its base class has the finance modal list layout to use.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.BottomSheet;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Widgets;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    public class AccountDetailsFragment : BaseBottomSheetFragment<AccountDetailsViewModel>
    {
        #region Properties
        
        protected override int LayoutId => Resource.Layout.associations_finance_modal_list_fragment;

        #endregion
    }
}
