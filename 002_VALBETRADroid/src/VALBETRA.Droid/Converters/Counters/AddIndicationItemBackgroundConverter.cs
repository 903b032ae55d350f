/*
 * Chooses the border drawable for a counter indications item, loaded with the application context:
 * the normal border when the bound flag is true, the red border when it is false.
 */
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Android.Content;
using Application = Android.App.Application;

namespace VALBETRA.Droid.Converters.Counters
{
    public class AddIndicationItemBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
                return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_counter_indications_border);

            // Only a false flag reaches this line, and the red border is the sole alternative to
            // the normal one.
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_cardview_counter_indications_red_border);
        }
    }
}
