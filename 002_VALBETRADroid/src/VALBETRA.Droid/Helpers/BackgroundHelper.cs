/*
 * Builds the drawable drawn around a message image: a gradient drawable with the given corner
 * radii and a thin gray stroke, with no fill set.
 */
using Android.App;
using Android.Graphics.Drawables;

namespace VALBETRA.Droid.Helpers
{
    public static class BackgroundHelper
    {
        private const int MessageImageBorderWidthDp = 1;

        /// <summary>
        /// The thin border drawn around a message's image, with the image's corner radii.
        /// </summary>
        public static Drawable GetMessageImageBackground(int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius)
        {
            var drawable = new GradientDrawable();
            // SetCornerRadii takes eight values, an x and a y radius per corner, in the order
            // top-left, top-right, bottom-right, bottom-left. Repeating each radius makes every
            // corner a circular arc, measured in pixels.
            drawable.SetCornerRadii(new float[]
            {
                topLeftRadius, topLeftRadius,
                topRightRadius, topRightRadius,
                bottomRightRadius, bottomRightRadius,
                bottomLeftRadius, bottomLeftRadius
            });
            // The 1 dp width is converted to pixels, so the border keeps the same physical width
            // on every screen density.
            drawable.SetStroke(PixelsConverter.DpToPx(MessageImageBorderWidthDp),
                Application.Context.Resources.GetColor(Resource.Color.color_stroke_gray));
            return drawable;
        }
    }
}
