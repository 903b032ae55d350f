/*
 * Shows the forgot-password screen and formats two bound texts from ForgotPasswordViewModel. The
 * timer text gets a bold span on its second-to-last word. The phone number is rendered into a
 * translated template, formatted internationally when libphonenumber accepts it. The text views
 * are looked up in OnCreate before the bindings are applied, because both setters write into them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using VALBETRA.Core.Resources;
using VALBETRA.Core.ViewModels.ProfileInformation.Password;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using PhoneNumbers;
using System;

namespace VALBETRA.Droid.Views.ProfileInformation.Password
{
    [MvxActivityPresentation]
    [Activity(Label = nameof(PasswordForgotActivity), Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class PasswordForgotActivity : BaseInnerActivity<ForgotPasswordViewModel>
    {
        private TextView _tvSmsCodeSentToTimer;
        private TextView _tvSmsCodeSentToNumber;

        protected override int LayoutId => Resource.Layout.activity_forgot_password;
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.Elevation = 0;

            _tvSmsCodeSentToTimer = FindViewById<TextView>(Resource.Id.tv_sms_code_sent_to_timer);
            _tvSmsCodeSentToNumber = FindViewById<TextView>(Resource.Id.tv_sms_code_sent_to_number);

            // The text views must be found first, since applying the bindings can call the setters
            // straight away.
            CreateBindings();
        }

        private void CreateBindings()
        {
            var set = this.CreateBindingSet<PasswordForgotActivity, ForgotPasswordViewModel>();

            // TimerString has only a setter, so it cannot appear in a property expression and is
            // bound by name instead.
            set.Bind<PasswordForgotActivity>(this).For(nameof(TimerString)).To(vm => vm.TimerString);
            set.Bind<PasswordForgotActivity>(this).For(v => v.PhoneNumber).To(vm => vm.PhoneNumber);

            set.Apply();
        }

        /// <summary>
        /// A write-only binding target; a null value leaves the current text unchanged.
        /// </summary>
        public string TimerString
        {
            set
            {
                if (value == null)
                    return;

                // The value needs at least two space-separated words. For "Resend in 00:59 sec",
                // the span runs from the start of "00:59" (index 10) to the start of "sec" (index
                // 16), so "00:59 " is bold. IndexOf uses the first occurrence of each word.
                var splitTimerStrings = value.Split(' ');

                var spannableResultValue = new SpannableString(value);
                spannableResultValue.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold),
                    value.IndexOf(splitTimerStrings[splitTimerStrings.Length - 2], StringComparison.Ordinal),
                    value.IndexOf(splitTimerStrings[splitTimerStrings.Length - 1], StringComparison.Ordinal),
                    0);

                _tvSmsCodeSentToTimer.SetText(spannableResultValue, TextView.BufferType.Spannable);
            }
        }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                _phoneNumber = value;
                try
                {
                    var phoneNumberFormater = PhoneNumberUtil.GetInstance();
                    // "UA" is the default region, used for numbers written without a leading plus
                    // and country code.
                    var phoneNumber = phoneNumberFormater.Parse(value, "UA");
                    var isPhoneValid = phoneNumberFormater.IsPossibleNumber(phoneNumber);
                    // Numbers that cannot be possible numbers are shown exactly as received.
                    if (!isPhoneValid)
                    {
                        _tvSmsCodeSentToNumber.Text = String.Format(Translator.GetText("Authorization.CheckSms.PhoneNumberTemplate"), value);
                        return;
                    }

                    var formatedPhone = phoneNumberFormater.Format(phoneNumber, PhoneNumberFormat.INTERNATIONAL);
                    // If the formatted text contains "NA", the raw value is shown instead.
                    if (formatedPhone.Contains("NA"))
                    {
                        _tvSmsCodeSentToNumber.Text = String.Format(Translator.GetText("Authorization.CheckSms.PhoneNumberTemplate"), value);
                        return;
                    }

                    _tvSmsCodeSentToNumber.Text = String.Format(Translator.GetText("Authorization.CheckSms.PhoneNumberTemplate"), formatedPhone);
                }
                catch (Exception)
                {
                    // Any parsing or formatting exception falls back to the raw value, so a bad
                    // number never breaks the screen.
                    _tvSmsCodeSentToNumber.Text = String.Format(Translator.GetText("Authorization.CheckSms.PhoneNumberTemplate"), value);
                }
            }
        }
    }
}
