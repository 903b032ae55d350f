using System;
using System.Globalization;
using Android.Runtime;
using Android.Views;
using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scaled string output and converts it to visibility enum
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class StringToVisibilityConverter : MvxValueConverter<string, ViewStates>
    {
        /// <summary>
        /// Null, empty and whitespace-only strings collapse the view with Gone, so it takes no
        /// layout space. Any other character shows it.
        /// </summary>
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
                return ViewStates.Gone;

            return ViewStates.Visible;
        }
    }
}
