/*
 * Shows a view only for text with non-whitespace content, unless a true parameter forces it to
 * Gone.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class StringNullOrEmptyOrAvailableToVisibilityConverter : MvxValueConverter<string, ViewStates>
{
    protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo cultureInfo)
    {      
        // The parameter must be a boxed bool, and a null parameter throws when unboxed.
        if ((bool)parameter)
            return ViewStates.Gone;

        return string.IsNullOrWhiteSpace(value) ? ViewStates.Gone : ViewStates.Visible;
    }
}
