/*
 * Gives the update background drawable only when the bound bool is true; false returns null
 * instead of a drawable.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Graphics.Drawables;

using AndroidX.Core.Content;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class VersionUpdateBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return null;
            }

            return ContextCompat.GetDrawable(Application.Context, 2131165961);
        }
    }
}
