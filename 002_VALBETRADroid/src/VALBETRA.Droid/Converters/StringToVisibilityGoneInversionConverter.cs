/*
 * Shows the bound view only while the text is null, empty or whitespace, and collapses it to Gone
 * once the text has content. For example, " " shows the view and "a" hides it.
 */
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class StringToVisibilityGoneInversionConverter : MvxValueConverter<string, Android.Views.ViewStates>
{
    protected override Android.Views.ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
    {
        if (string.IsNullOrWhiteSpace(value))
            return Android.Views.ViewStates.Visible;
        else
            return Android.Views.ViewStates.Gone;
    }
}
