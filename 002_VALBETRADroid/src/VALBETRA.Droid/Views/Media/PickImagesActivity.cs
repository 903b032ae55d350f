using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Media
{
    /// <summary>
    /// The device's photos by folder: one is picked, or several are chosen and handed back.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PickImagesActivity : BaseInnerActivity<PickImagesViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_pick_images;
    }
}
