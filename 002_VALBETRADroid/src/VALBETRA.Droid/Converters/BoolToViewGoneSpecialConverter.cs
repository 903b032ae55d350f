/*
 * Shows the bound view only when the value is false. A true parameter overrides this and forces
 * Gone whatever the value.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class BoolToViewGoneSpecialConverter : MvxValueConverter<bool, ViewStates>
{
    protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
    {
        // The parameter must be a boxed bool, and a null parameter throws when it is unboxed.
        if ((bool)parameter)
            return ViewStates.Gone;

        return value == false ? ViewStates.Visible : ViewStates.Gone;
    }
}
