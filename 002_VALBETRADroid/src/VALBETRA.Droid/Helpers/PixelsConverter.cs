using System;
using Android.App;

namespace VALBETRA.Droid.Helpers
{
    /// <summary>
    /// Converts density-independent pixels to the pixels of the device's display.
    /// </summary>
    public static class PixelsConverter
    {
        public static int DpToPx(double dp)
        {
            var density = Application.Context.Resources.DisplayMetrics.Density;
            return (int)Math.Round(dp * density);
        }
    }
}
