/*
 * Converts a bool into a view state for MvvmCross bindings.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts boolean value into visibility
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class BoolToVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // False yields Gone rather than Invisible, so a hidden view also gives up its layout
            // space.
            return value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
