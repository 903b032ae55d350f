/*
 * Shows the view only for a positive count.
 */
using Android.Views;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class IntToVisibilityConverter : MvxValueConverter<int, ViewStates>
{
    protected override ViewStates Convert(int value, Type targetType, object parameter, CultureInfo culture)
    {
        // Zero and negative values both collapse to Gone. For example, 0 or -3 hides the view,
        // while 1 shows it.
        if (value <= 0)
            return ViewStates.Gone;

        return ViewStates.Visible;
    }
}
