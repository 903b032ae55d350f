/*
 * Appends the localized per-square money suffix to a raw price value.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Double to price string converter.
    /// </summary>
    public class DoubleToPriceStringConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The number uses default unrounded formatting under the current culture: 12.5 prints
            // as "12.5" or "12,5" depending on the device's decimal separator.
            return $"{value} {Translator.GetText( LocalizableStrings.MoneyPerSquareString)}";
        }

        #endregion
    }
}
