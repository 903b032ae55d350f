/*
 * Shows the password-entry screen with a hint label that echoes the user's phone number. The
 * number is formatted with a bound input mask and inserted into a localized template. Both the
 * mask and the number come from the view model through the binding set, and the PhoneNumber setter
 * reads MaskString at the moment it runs.
 */
using Android.App;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.Resources;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using System;
using Android.Widget;
using Android.Content.PM;
using InputMask.Helper;


namespace VALBETRA.Droid.Views.Authorization
{
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
            WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class InputPasswordActivity : BaseAuthorizationActivity<InputPasswordViewModel>
    {
        private TextView tvPhoneHint;

        protected override int LayoutId => Resource.Layout.InputPasswordActivity;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Looked up before BindView because the bound PhoneNumber setter writes to this label.
            tvPhoneHint = FindViewById<TextView>(Resource.Id.tv_phone_hint);
            BindView();
        }

        private void BindView()
        {
            this.CreateBindingSet<InputPasswordActivity, InputPasswordViewModel>()
                .Bind(this)
                .For(other => other.MaskString)
                .To(vm => vm.IosMask)
                .Bind(this)
                .For(it => it.PhoneNumber)
                .To(vm => vm.FullPhoneNumber)
                .Apply();
        }

        public string MaskString { get; set; }

        private string _phoneNumber;

        public string PhoneNumber
        {
            set
            {
                _phoneNumber = value;
                try
                {
                    // Applies the mask to the raw number with the caret at position 0; the label
                    // uses only the formatted text from the result.
                    var mask = new Mask(MaskString);
                    var result = mask.Apply(new InputMask.Model.CaretString(value, 0, new InputMask.Model.CaretString.CaretGravity.FORWARD(false)));
                    tvPhoneHint.Text = string.Format(Translator.GetText("Authorization.InputPassword.PhoneNumberTemplate"), result.FormattedText.String);
                }
                catch (Exception)
                {
                    // Any exception while building or applying the mask leaves the raw number in
                    // the label, without the localized template around it.
                    tvPhoneHint.Text = value;
                }

            }
            get => _phoneNumber;
        }
    }
}
