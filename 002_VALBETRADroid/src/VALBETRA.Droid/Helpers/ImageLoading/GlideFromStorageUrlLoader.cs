/*
 * Loads images from absolute file paths, meaning strings starting with "/", by wrapping the path
 * in a java.io.File for Glide. Null views and views whose activity is missing or destroyed are
 * skipped, and shared options come from SetGlideSource.
 */
using Android.Widget;
using Bumptech.Glide;
using Java.IO;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideFromStorageUrlLoader : GlideImageLoader
    {
        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith("/", System.StringComparison.InvariantCulture);
        }

        public override void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            if (imageView is null)
            {
                return;
            }

            var isAcivityDestroyed = imageView.Context.GetActivity()?.IsDestroyed ?? true;
            if (isAcivityDestroyed)
            {
                return;
            }

            var file = new File(url);
            var glide = Glide.With(imageView.Context).Load(file);
            var glideWithProperties = SetGlideSource(glide, optionalParameters, imageView);
            glideWithProperties.Into(imageView);
        }
    }
}
