/*
 * Loads ordinary web images: URLs starting with "http", which covers https too, that are not under
 * the API base URI. Those are matched by the authenticated loader instead. The URL string is
 * handed to Glide as-is, with shared options from SetGlideSource.
 */
using Android.Widget;
using Bumptech.Glide;
using VALBETRA.Core.Settings;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideFromUrlLoader : GlideImageLoader
    {
        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith("http", System.StringComparison.InvariantCulture) &&
                   !url.StartsWith(SettingUriService.BaseUri, System.StringComparison.InvariantCulture);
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

            var glide = Glide.With(imageView.Context).Load(url);
            var glideWithProperties = SetGlideSource(glide, optionalParameters, imageView);
            glideWithProperties.Into(imageView);
        }
    }
}
