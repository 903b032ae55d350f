/*
 * Hides the view with Gone when the bound string equals the converter parameter and shows it
 * otherwise; two nulls count as equal.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class StringEqualsToVisibilityConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!object.Equals(value, parameter))
                return ViewStates.Visible;

            return ViewStates.Gone;
        }
    }
}
