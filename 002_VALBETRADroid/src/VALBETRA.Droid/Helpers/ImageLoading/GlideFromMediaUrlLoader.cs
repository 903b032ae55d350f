/*
 * Loads images whose URL starts with "content" by parsing the string into an Android Uri for
 * Glide. Null views and views whose activity is missing or destroyed are skipped.
 */
using Android.Net;
using Android.Widget;
using Bumptech.Glide;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideFromMediaUrlLoader : GlideImageLoader
    {
        static string MediaStorePrefix = "content";

        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith(MediaStorePrefix, System.StringComparison.InvariantCulture);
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
                
            // Shared options, including the size cap from the view's max dimensions, come from
            // SetGlideSource.
            var uri = Uri.Parse(url);
            var glide = Glide.With(imageView.Context).Load(uri);
            var glideWithProperties = SetGlideSource(glide, optionalParameters, imageView);
            glideWithProperties.Into(imageView);
        }
    }
}
