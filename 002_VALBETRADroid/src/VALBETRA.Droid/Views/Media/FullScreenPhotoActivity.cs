/*
 * Presents FullScreenPhotoViewModel through the activity_full_screen_photo layout on
 * BaseToolbarActivity, using the transparent full-screen theme and locked to portrait, with no
 * code of its own.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Media
{
    /// <summary>
    /// One photo over the whole screen, to be shared.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.TransparentFullScreenLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FullScreenPhotoActivity : BaseToolbarActivity<FullScreenPhotoViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_full_screen_photo;
    }
}
