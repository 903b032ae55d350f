/*
 * Formats a money amount with the shared comma-decimal helper, optionally dropping its sign first.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using VALBETRA.Core.Helpers;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Double to formatted money string converter.
    /// </summary>
    public class DoubleToFormattedMoneyStringConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Only a boxed true triggers the absolute value; null or any other object keeps the
            // sign, so -12.5 reaches the helper as -12.5, or as 12.5 when true is passed.
            if ((parameter as bool?).GetValueOrDefault())
            {
                value = Math.Abs(value);
            }

            return NumberToFormattedStringConverter.DoubleToDecimalStringComma(value);
        }

        #endregion
    }
}
