using Android.Widget;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    using VALBETRA.Droid.Extensions;
    public static class ImageHelper
    {
        /// <summary>
        /// An empty URL shows the placeholder drawable directly without Glide, or clears the image
        /// when no placeholder resolves. A non-empty URL goes to the loader chosen by
        /// GlideLoaderFactory.
        /// </summary>
        public static void LoadImage(this ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                // With no URL and no parameters, the view keeps whatever image it already shows.
                if (optionalParameters is null)
                {
                    return;
                }

                // A null or unknown Placeholder resolves to 0, so the bitmap is cleared instead.
                var imageId = optionalParameters.Placeholder.GetDrawableIdFromString();
                if (imageId == 0)
                {
                    imageView.SetImageBitmap(null);
                    return;
                }
                imageView.SetImageResource(imageId);
                imageView.SetScaleType(optionalParameters.PlaceholderScaleType);
            }
            else
            {
                var loader = imageView.GetLoader(url);
                loader?.Show(imageView, url, optionalParameters);
            }
        }
    }
}
