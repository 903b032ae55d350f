/*
 * Builds one line of a transaction document: quantity, unit name, the letter X, the price through
 * the comma-decimal helper, then the localized currency suffix.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.Finances;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Finances transaction details item string converter.
    /// </summary>
    public class FinancesTransactionDetailsItemConverter  : MvxValueConverter<TransactionDocumentItem, string>
    {
        #region -- Overrides --

        protected override string Convert(TransactionDocumentItem value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The item must not be null because its members are read directly; quantity and unit
            // name use default string conversion, so a null unit name leaves two adjacent spaces.
            return $"{value.Qty} {value.UnitName} X {NumberToFormattedStringConverter.DoubleToDecimalStringComma(value.Price)} {Translator.GetText( Constants.LocalizableStrings.ShortUahString)}";
        }

        #endregion
    }
}
