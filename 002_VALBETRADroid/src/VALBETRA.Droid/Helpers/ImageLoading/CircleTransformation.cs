/*
 * Glide bitmap transformation that crops each loaded image to a circle of the requested size. It
 * feeds a fixed identifier into Glide's disk cache key, so circle-cropped results are cached apart
 * from images with other transformations.
 */
using System.Text;
using Android.Content;
using Android.Graphics;
using Bumptech.Glide.Load.Engine.BitmapRecycle;
using Bumptech.Glide.Load.Resource.Bitmap;
using Java.Security;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    /// <summary>
    /// Cuts a loaded image to the circle inscribed in the view.
    /// </summary>
    public class CircleTransformation : BitmapTransformation
    {
        static readonly byte[] IdBytes = Encoding.UTF8.GetBytes("VALBETRA.Droid.Helpers.ImageLoading.CircleTransformation");

        public CircleTransformation(Context context) : base(context)
        {
        }

        protected override Bitmap Transform(IBitmapPool pool, Bitmap toTransform, int outWidth, int outHeight)
        {
            return TransformationUtils.CircleCrop(pool, toTransform, outWidth, outHeight);
        }

        public override void UpdateDiskCacheKey(MessageDigest messageDigest)
        {
            // Every instance writes the same bytes, so all circle crops share one cache identity.
            messageDigest.Update(IdBytes);
        }
    }
}
