/*
 * Address-autocomplete screen whose navigation depends on the view model's
 * AddPropertyNavigationType. BindView pushes that value into a property, whose setter hides the up
 * arrow for the Add type, and OnBackPressed reads the stored value to choose between backgrounding
 * the task and normal back navigation.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.ViewModels.SearchAddress;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Views.SearchAddress
{
    [Activity(Theme = "@style/Valbetra.MainTheme", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GoogleAutocompleteActivity : BaseSearchAddressActivity<GoogleAutocompleteViewModel>
    {
        private AddPropertyNavigationType _addPropertyNavigationType;
        protected override int LayoutId => Resource.Layout.activity_google_autocomplete;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            BindView();
        }

        private void BindView()
        {
            var set = this.CreateBindingSet<GoogleAutocompleteActivity, GoogleAutocompleteViewModel>();
            set.Bind(this).For(v => v.AddPropertyNavigationType).To(vm => vm.AddPropertyNavigationType);
            set.Apply();
        }

        public AddPropertyNavigationType AddPropertyNavigationType
        {
            get => _addPropertyNavigationType;
            set
            {
                // Stored before the check so that OnBackPressed sees the latest bound value; other
                // values leave the up arrow as it was and do not re-enable it.
                _addPropertyNavigationType = value;
                if (value == AddPropertyNavigationType.Add)
                    SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            }
        }

        public override void OnBackPressed()
        {
            // In Add mode Back sends the whole task to the background from any position; every
            // other type falls through to the base behaviour.
            if (AddPropertyNavigationType == AddPropertyNavigationType.Add)
            {
                MoveTaskToBack(true);
                return;
            }

            base.OnBackPressed();
        }
    }
}
