/*
 * Builds one image view per pager page on demand. InstantiateItem creates the view, loads it and
 * adds it to the container, then returns the view itself as the page's key. IsViewFromObject
 * matches pages by that identity, and DestroyItem removes the view again.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Widgets;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The pages of a publication's photo pager (paged with dots): one photo a page; a tap on a photo runs the click action.
    /// </summary>
    public class PointPhotosAdapter : PagerAdapter
    {
        private readonly Context _context;
        private readonly Action _imageClick;

        public PointPhotosAdapter(Context context, Action imageClick)
        {
            _context = context;
            _imageClick = imageClick;
        }

        /// <summary>
        /// Count treats a null list as zero pages, but InstantiateItem indexes this list directly.
        /// </summary>
        public List<string> PhotosUrls { get; set; } = new List<string>();

        public override int Count => PhotosUrls?.Count ?? 0;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // Identity comparison works because InstantiateItem returns the view itself as the
            // key.
            return view == @object;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var imageView = new CustomImageView(_context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Placeholder = "res:placeholder_image"
            };
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            // Each URL is turned into a loadable image URI through GetImageUri before the image is
            // set.
            imageView.ImageUrl = PhotosUrls[position].GetImageUri();
            // The handler gets no position, so every photo runs the same action. A null action is
            // ignored.
            imageView.Click += (sender, e) => _imageClick?.Invoke();
            container.AddView(imageView);
            return imageView;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // The key is the view added in InstantiateItem, so it can be cast back to a View and
            // removed.
            container.RemoveView((View)@object);
        }
    }
}
