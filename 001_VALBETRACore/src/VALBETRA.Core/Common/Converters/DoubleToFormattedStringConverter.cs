/*
 * Passes a double to the shared helper's comma-separated formatter and returns its result
 * unchanged; the binding parameter and culture play no part.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using VALBETRA.Core.Helpers;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Double to formatted string converter.
    /// </summary>
    public class DoubleToFormattedStringConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            return NumberToFormattedStringConverter.DoubleToAnyStringComma(value);
        }

        #endregion
    }
}
