/*
 * Formats a money amount through the shared helper's rounded comma-decimal method, without the
 * sign option the unrounded money converter offers.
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
    public class DoubleToFormattedRoundedMoneyStringConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Parameter and culture are ignored, so the output depends only on the value and the
            // helper.
            return NumberToFormattedStringConverter.DoubleToRoundedDecimalStringComma(value);
        }

        #endregion
    }
}
