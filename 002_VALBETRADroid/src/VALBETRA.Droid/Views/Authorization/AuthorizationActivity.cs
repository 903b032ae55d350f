/*
 * Shows the authorization screen with the toolbar hidden and fills a privacy notice label from a
 * bound localized string, tinting the end of that string orange. The binding pushes text into
 * LoginPrivacyText, whose setter builds the spannable and writes it to the label found in
 * OnCreate. That lookup therefore has to happen before the binding is applied.
 */
using Android.App;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Droid.Extensions;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Android.Views;
using VALBETRA.Droid.Views.Abstract;
using Android.Text;
using Android.Text.Style;
using Android.Content.PM;

namespace VALBETRA.Droid.Views.Authorization
{
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
            WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class AuthorizationActivity : BaseAuthorizationActivity<AuthorizationViewModel>
    {
        protected override int LayoutId => Resource.Layout.AuthorizationActivity;

        private TextView _loginPrivacyTextView;
        /// <summary>
        /// Holds the last text received from the binding, null included, so the getter reports
        /// exactly what was set.
        /// </summary>
        private string _loginPrivacyText;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _loginPrivacyTextView = FindViewById<TextView>(Resource.Id.login_privacy_text_view);
            Toolbar.Visibility = ViewStates.Gone;
            // Binds through the view model's indexer, using the key inside the brackets, rather
            // than through a named property.
            this.CreateBindingSet<AuthorizationActivity, AuthorizationViewModel>()
                .Bind(this)
                .For(it => it.LoginPrivacyText)
                .To("[Authorization.PrivacyPolicy]")
                .Apply();
        }

        public string LoginPrivacyText
        {
            get => _loginPrivacyText;
            set
            {
                _loginPrivacyText = value;
                if (value == null) return;
                // Example: "Accept the Privacy Policy" gives "Privacy" as the second-to-last word,
                // so the span runs from its first occurrence to the end and colours "Privacy
                // Policy". The text needs at least two space-separated words, and an earlier
                // repeat of that word moves the span start back to the repeat.
                var arr = value.Split(' ', System.StringSplitOptions.None);
                string privacyPolicyText = arr[arr.Length - 2];
                var spannable = new SpannableString(value);
                spannable.SetSpan(
                    new ForegroundColorSpan(Resource.Color.Orange.GetColorFromResources()),
                    value.IndexOf(privacyPolicyText, System.StringComparison.Ordinal), value.Length, 0);
                _loginPrivacyTextView.SetText(spannable, TextView.BufferType.Spannable);
            }
        }
    }
}
