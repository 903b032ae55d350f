using Android.Widget;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    /// <summary>
    /// Shows a drawable resource ("res:name") at once, without Glide, in a view that sets no maximum size.
    /// </summary>
    public class FromResourceLoader : GlideImageLoader
    {
        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith(ResourcePrefix, System.StringComparison.InvariantCulture) &&
                   imageView.MaxWidth == int.MaxValue && imageView.MaxHeight == int.MaxValue;
        }

        public override void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            var imageId = url.GetDrawableIdFromString();
            if (imageId == 0 || imageView is null)
            {
                return;
            }

            imageView.SetImageResource(imageId);
        }
    }
}
