/*
 * Loads a drawable named by a "res:" url ending in ".gif" into an image view through Glide, so the
 * animation plays; Check tells whether a url belongs to this loader.
 */
using Android.Widget;
using Bumptech.Glide;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    /// <summary>
    /// Plays an animated GIF resource ("res:name.gif") through Glide.
    /// </summary>
    public class GlideAnimationFromResourceLoader : GlideImageLoader
    {
        static string GifSuffix => ".gif";

        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith(ResourcePrefix, System.StringComparison.InvariantCulture) &&
                   url.EndsWith(GifSuffix, System.StringComparison.InvariantCulture);
        }

        public override void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            // The suffix is cut before the name becomes a drawable id: "res:spinner.gif" is looked
            // up as "res:spinner". An id of zero means there is no such drawable, and nothing is
            // shown.
            var imageId = url.Substring(0, url.Length - GifSuffix.Length).GetDrawableIdFromString();
            if (imageId == 0 || imageView is null)
            {
                return;
            }

            // A context with no activity counts as destroyed. Glide refuses loads for a destroyed
            // activity, so the load is skipped.
            var isAcivityDestroyed = imageView.Context.GetActivity()?.IsDestroyed ?? true;
            if (isAcivityDestroyed)
            {
                return;
            }

            Glide.With(imageView.Context).Load(imageId).Into(imageView);
        }
    }
}
