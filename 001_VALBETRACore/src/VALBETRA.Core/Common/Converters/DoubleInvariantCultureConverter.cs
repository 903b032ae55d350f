/*
 * Prints a double with the invariant number format so the decimal separator is always a dot,
 * whatever the device culture.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Double invariant culture converter.
    /// </summary>
    public class DoubleInvariantCultureConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Default formatting adds no grouping: 1234.5 becomes "1234.5", where a comma-decimal
            // culture would give "1234,5".
            return value.ToString(NumberFormatInfo.InvariantInfo);
        }

        #endregion
    }
}
