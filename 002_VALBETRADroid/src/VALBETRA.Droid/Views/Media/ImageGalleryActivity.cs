/*
 * Shows photos one per page in a bindable view pager that opens on the view model's CurrentPage. A
 * private pager adapter builds each page through MvvmCross binding and then loads that page's
 * ImageData into its image view. When a load succeeds, the adapter marks the ImageData as loaded
 * and publishes an ImageLoadedMessage through the MvvmCross messenger for any subscriber.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Droid.Views.Media
{
    /// <summary>
    /// Photos a page each, from the one chosen; a photo that has arrived can be shared.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.TransparentFullScreenLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImageGalleryActivity : BaseToolbarActivity<ImageGalleryViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_image_gallery;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var pager = FindViewById<BindableViewPager>(Resource.Id.gallery_pages);
            // The adapter shares the activity's binding context, cast to the Android binding
            // interface its base constructor takes.
            pager.Adapter = new GalleryPagerAdapter(this, (IMvxAndroidBindingContext)BindingContext);
            pager.ItemClick = pager.ItemClick;
            pager.FirstPage = ViewModel.CurrentPage;
        }

        /// <summary>
        /// Loads each page's photo itself and tells the gallery when it has arrived.
        /// </summary>
        private class GalleryPagerAdapter : MvxBindablePagerAdapter
        {
            public GalleryPagerAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
            {
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                var page = (View)base.InstantiateItem(container, position);
                // GetRawItem returns the bound source's item at this position, and the cast
                // expects every item to be an ImageData.
                var imageData = (ImageData)GetRawItem(position);
                var image = page.FindViewById<CustomImageView>(Resource.Id.gallery_image);

                // A failed load returns early, so IsLoaded keeps its old value and no message is
                // sent. Each time a page is instantiated, it gets a fresh command that captures
                // that page's ImageData.
                image.ImageLoadedCommand = new MvxCommand<bool>(loaded =>
                {
                    if (!loaded)
                        return;

                    imageData.IsLoaded = true;
                    Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ImageLoadedMessage(this, imageData));
                });
                // Both paths come from the page's own ImageData: the loading image path goes to
                // the placeholder and the full path goes to ImageUrl.
                image.LoadingPlaceholderImagePath = imageData.LoadingImagePath;
                image.ImageUrl = imageData.ImagePath;

                return page;
            }
        }
    }
}
