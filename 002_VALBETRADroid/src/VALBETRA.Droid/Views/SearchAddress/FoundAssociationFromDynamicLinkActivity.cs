/*
 * Search-address screen that offers no way back: after the base setup it hides the action bar's up
 * arrow, and Back moves the whole task to the background instead of finishing.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.SearchAddress;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.SearchAddress
{
    [Activity(Theme = "@style/Valbetra.MainTheme", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FoundAssociationFromDynamicLinkActivity : BaseSearchAddressActivity<FoundAssociationFromDynamicLinkViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_found_association_from_dynamic_link;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
        }

        public override void OnBackPressed()
        {
            // true lets the task move back even when this activity is not the task root.
            MoveTaskToBack(true);
        }
    }
}
