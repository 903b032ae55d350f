/*
 * Inverts a bool into a view state. True collapses the view to Gone, which also frees its layout
 * space, and false makes it Visible.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class BoolToVisibilityInversionConverter : MvxValueConverter<bool, ViewStates>
{
    protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
    {
        return value ? ViewStates.Gone : ViewStates.Visible;
    }
}
