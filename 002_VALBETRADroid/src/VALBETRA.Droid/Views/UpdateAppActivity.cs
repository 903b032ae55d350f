/*
 * Update-prompt screen built on the shared inner-activity setup with the update view model; back
 * press sends the whole task to the background instead of leaving the screen.
 */
using Android.App;
using VALBETRA.Core.ViewModels;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views
{
    [Activity(
        Label = "UpdateAppActivity",
        Theme = "@style/Valbetra.TransparentFullScreenLight")]
    public class UpdateAppActivity : BaseInnerActivity<UpdateAppViewModel>
    {

        protected override int LayoutId => Resource.Layout.update_app_activity;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(LayoutId);
        }

        public override void OnBackPressed()
        {
            MoveTaskToBack(true);
        }
    }
}
