/*
 * Builds a new GradientDrawable on each call, filled with the color parsed from the bound string
 * and with a corner radius taken from PixelsConverter.DpToPx(3).
 */
using System;
using System.Globalization;

using Android.Graphics;
using Android.Graphics.Drawables;

using VALBETRA.Droid.Helpers;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class RoundedColorConverter : MvxValueConverter<string, Drawable>
    {
        protected override Drawable Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Color.ParseColor throws for text it cannot parse, so the bound value must be a color
            // string it accepts.
            Color color = Color.ParseColor(value);
            GradientDrawable drawable = new GradientDrawable();

            drawable.SetCornerRadius((float)PixelsConverter.DpToPx(3));
            drawable.SetColor(color);

            return drawable;
        }
    }
}
