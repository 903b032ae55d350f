/*
 * Tints an ImageView with a color resource, using a blend-mode filter on API 29 and later and the
 * deprecated PorterDuff overload below that. A null view is skipped.
 */
using Android.Graphics;
using Android.OS;
using Android.Widget;

namespace VALBETRA.Droid.Extensions
{
    public static class ColorFilterExtensions
    {
        public static void SetColorFilter(this ImageView imageView, int colorId)
        {
            // colorId is a resource id, so it is resolved to a color value before either branch
            // runs.
            var color = colorId.GetColorFromResources();
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                imageView?.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
            }
            else
            {
#pragma warning disable 0618
                imageView?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
#pragma warning restore 0618
            }
        }
    }
}
