/*
 * Search-address screen that only names the activity_select_association layout;
 * BaseSearchAddressActivity handles all behaviour, and the window resizes for the keyboard.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using VALBETRA.Core.ViewModels.SearchAddress;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.SearchAddress
{
    [Activity(Theme = "@style/Valbetra.MainTheme", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectAssociationActivity : BaseSearchAddressActivity<SelectAssociationViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_select_association;
    }
}
