/*
 * Text color for a filter item from a selection flag. Unselected items get the main text color,
 * and selected items get the color resource named in the else branch. Both are parsed from their
 * string form.
 */
using Android.App;
using Android.Graphics;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class SelectedFilterItemToColorConverter : MvxValueConverter<bool, Color>
{
    protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
    {
        if (!value)
            return Color.ParseColor(Application.Context.Resources.GetString(Resource.Color.main_text_color));
        else
            return Color.ParseColor(Application.Context.Resources.GetString(2131034821));
    }
}
