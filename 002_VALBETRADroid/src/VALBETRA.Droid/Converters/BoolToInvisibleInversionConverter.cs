using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that inverse the boolean value and converts the result to view state
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class BoolToInvisibleInversionConverter : MvxValueConverter<bool, ViewStates>
    {
        /// <summary>
        /// true hides the view with Invisible, which keeps its layout space, unlike Gone. false
        /// shows it.
        /// </summary>
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
