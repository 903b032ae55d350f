/*
 * Collects a new tenant's role, last name and first name, and shows a phone-number error, all
 * driven by AddTenantsViewModel through MvvmCross bindings. OnCreate looks up the error row and
 * the three underlined input layouts, turns the role field into a tap-only picker, and switches
 * off autofill for the name fields on newer Android. Only then does it bind. The lookups must come
 * before BindViews, since each binding targets one of these fields.
 */
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.ViewModels.Associations.Tenants;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.CustomControls.Authorization;
using VALBETRA.Droid.Views.Abstract;
using Google.Android.Material.TextField;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Tenants
{
    [MvxActivityPresentation, Activity(Label = "AddTenantsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class AddTenantsActivity : BaseSearchAddressActivity<AddTenantsViewModel>
    {
        #region Fields

        private View _vError;
        private TextView _tvErrorText;
        private UnderlinedEditTextErrorConstraintLayout _status;
        private UnderlinedEditTextErrorConstraintLayout _lastName;
        private UnderlinedEditTextErrorConstraintLayout _name;

        #endregion

        #region Properties

        protected override int LayoutId => Resource.Layout.add_tenants_view;

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _vError = FindViewById<View>(Resource.Id.vError);
            _tvErrorText = FindViewById<TextView>(Resource.Id.tvErrorText);
            _status = FindViewById<UnderlinedEditTextErrorConstraintLayout>(Resource.Id.status);
            _lastName = FindViewById<UnderlinedEditTextErrorConstraintLayout>(Resource.Id.layoutLastName);
            _name = FindViewById<UnderlinedEditTextErrorConstraintLayout>(Resource.Id.layoutName);
            
            // Both the outer layout and its edit text are clickable but not focusable. A tap
            // therefore raises Click, which is bound to ChooseRoleCommand, instead of focusing the
            // field and opening the keyboard.
            _status.TextInputLayout.Clickable = true;
            _status.TextInputLayout.Focusable = false;

            _status.DataEditText.Clickable = true;
            _status.DataEditText.Focusable = false;
            
            // API 26 introduced the autofill framework and ImportantForAutofill, so on older
            // versions the property is not set.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                _lastName.DataEditText.ImportantForAutofill = ImportantForAutofill.No;
                _name.DataEditText.ImportantForAutofill = ImportantForAutofill.No;
            }

            BindViews();
        }

        private void BindViews()
        {
            var bindings = this.CreateBindingSet<AddTenantsActivity, AddTenantsViewModel>();
            // IsPhoneNumberError is a bool that the converter turns into the error row's
            // visibility. The error text comes separately from PhoneNumberErrorString.
            bindings.Bind(_vError).For(v => v.Visibility).To(vm => vm.IsPhoneNumberError).WithConversion<BoolToVisibilityConverter>();
            bindings.Bind(_tvErrorText).For(v => v.Text).To(vm => vm.PhoneNumberErrorString);
            bindings.Bind(_status.DataEditText).For(v => v.Text).To(vm => vm.Role).WithConversion<Core.Common.Converters.RoleInApartmentConverter>();
            bindings.Bind(_status.DataEditText).For(nameof(TextInputEditText.Click)).To(vm => vm.ChooseRoleCommand);
            bindings.Bind(_lastName.DataEditText).For(v => v.Text).To(vm => vm.LastName);
            bindings.Bind(_name.DataEditText).For(v => v.Text).To(vm => vm.Name);
            bindings.Apply();
        }

        #endregion
    }
}
