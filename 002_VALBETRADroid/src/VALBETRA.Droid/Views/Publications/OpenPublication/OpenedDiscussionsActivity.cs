/*
 * Discussion detail screen. It shares the announcement layout and the base toolbar-menu behaviour,
 * and its own work is to hide the standard toolbar and set the discussion background after the
 * base OnCreate has built the view. It leaves the organization info block and the back button at
 * their layout defaults.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenedDiscussionsActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
    )]
    public class OpenedDiscussionsActivity : BaseOpenPublicationActivity<OpenedDiscussionViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_opened_announcement;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = Android.Views.ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.opened_discussion_background);
        }
    }
}
