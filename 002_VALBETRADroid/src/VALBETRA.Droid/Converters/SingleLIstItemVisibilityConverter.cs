/*
 * Hides the view only for a count of exactly 1. Zero, negatives and counts above one all leave it
 * Visible.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class SingleLIstItemVisibilityConverter : MvxValueConverter<int, ViewStates>
{
    protected override ViewStates Convert(int value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == 1 ? ViewStates.Gone : ViewStates.Visible;
    }
}
