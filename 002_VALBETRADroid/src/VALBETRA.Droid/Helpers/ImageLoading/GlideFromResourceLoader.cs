/*
 * Loads drawable resources named with the "res:" prefix through Glide, but only for image views
 * with a bounded max width or height. The name is resolved to an id first, and an unknown name
 * skips loading. Unlike the other loaders, it applies only scale and transform options plus a
 * fixed cross-fade.
 */
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Resource.Drawable;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideFromResourceLoader : GlideImageLoader
    {
        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith(ResourcePrefix, System.StringComparison.InvariantCulture) &&
                   (imageView.MaxWidth != int.MaxValue || imageView.MaxHeight != int.MaxValue);
        }

        public override void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            // An id of 0 means the name matched no drawable field, so nothing is loaded.
            var imageId = url.GetDrawableIdFromString();
            if (imageId == 0)
            {
                return;
            }
            
            if (imageView is null)
            {
                return;
            }

            var isAcivityDestroyed = imageView.Context.GetActivity()?.IsDestroyed ?? true;
            if (isAcivityDestroyed)
            {
                return;
            }
            
            var glide = Glide.With(imageView.Context).Load(imageId);
            if (optionalParameters != null)
            {
                glide = SetGlideProperty(glide, optionalParameters);
            }

            // The cross-fade is always applied here, regardless of GlideAnimType.
            glide.Transition(DrawableTransitionOptions.WithCrossFade()).Into(imageView);
        }
    }
}
