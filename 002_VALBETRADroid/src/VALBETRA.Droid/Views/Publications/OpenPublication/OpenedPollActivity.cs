using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    /// <summary>
    /// An opened poll: its author, text, photos and files, its variants with their answers, its end and the votes' count.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenedPollActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
    )]
    public class OpenedPollActivity : BaseOpenPublicationActivity<OpenedPollViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_opened_poll;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = Android.Views.ViewStates.Gone;
        }
    }
}
