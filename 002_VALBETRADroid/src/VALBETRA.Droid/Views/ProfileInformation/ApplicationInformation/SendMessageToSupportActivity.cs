/*
 * Hosts SendMessageToSupportViewModel as a BaseInnerActivity screen with a transparent toolbar.
 * AdjustResize shrinks the window when the soft keyboard opens, so the keyboard does not cover the
 * layout.
 */
using Android.App;
using Android.OS;
using VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.ProfileInformation.ApplicationInformation
{
    [Activity(Label = nameof(SendMessageToSupportActivity), Theme = "@style/Valbetra.MainTheme", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class SendMessageToSupportActivity : BaseInnerActivity<SendMessageToSupportViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_send_message_to_support;
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Setting elevation to 0 removes the action bar's shadow. This runs after
            // base.OnCreate, so SupportActionBar is available.
            SupportActionBar.Elevation = 0;
        }
    }
}
