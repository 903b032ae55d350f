/*
 * Formats an area given as a float with the shared dot-decimal helper.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Helpers;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Square float to formatted string converter.
    /// </summary>
    public class FloatToFormattedSquareStringConverter : MvxValueConverter<float, string>
    {
        #region -- Overrides --

        protected override string Convert(float value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The float is widened to double for the call, which can expose binary noise: 0.1f
            // becomes 0.100000001490116, and the helper's output decides whether that shows.
            return NumberToFormattedStringConverter.DoubleToAnyDecimalStringDot(value);
        }

        #endregion
    }
}
