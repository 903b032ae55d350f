/*
 * Announcement detail screen. It reuses the base publication activity with the announcement
 * layout, hides the standard toolbar and applies the opened-publication background once the base
 * OnCreate has built the view. It then makes the organization info block and the toolbar back
 * button visible, and skips either one if the layout does not contain it.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenedAnnouncementActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
    )]
    public class OpenedAnnouncementActivity : BaseOpenPublicationActivity<OpenedAnnouncementViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_opened_announcement;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Toolbar and ViewLayout come from the base setup, so these calls must come after
            // base.OnCreate.
            Toolbar.Visibility = Android.Views.ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.opened_publication_background);
            
            var llOrganizationMainInfo = FindViewById<Android.Views.View>(Resource.Id.llOrganizationMainInfo);
            if (llOrganizationMainInfo != null)
                llOrganizationMainInfo.Visibility = Android.Views.ViewStates.Visible;
            
            var toolbarBackButton = FindViewById<Android.Widget.ImageView>(Resource.Id.toolbarBackButton);
            if (toolbarBackButton != null)
                toolbarBackButton.Visibility = Android.Views.ViewStates.Visible;
        }
    }
}
