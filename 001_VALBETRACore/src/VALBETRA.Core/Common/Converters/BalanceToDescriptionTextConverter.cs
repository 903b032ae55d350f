/*
 * Chooses between the overbilling and debt labels from the sign of a balance, with a boolean
 * parameter that flips which sign counts as overbilling.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Balance to description text converter.
    /// </summary>
    public class BalanceToDescriptionTextConverter : MvxValueConverter<double, string>
    {
        #region -- Overrides --

        protected override string Convert(double value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // A missing or non-boolean parameter counts as false; with true, -50 reads as
            // overbilling and 50 as debt, with false the reverse.
            if ((parameter as bool?).GetValueOrDefault())
            {
                return Translator.GetText(value < 0 ? LocalizableStrings.Finances_OverBilling : LocalizableStrings.Finances_Debt);
            }
            else
            {
                // Zero passes neither strict comparison, so a zero balance is labelled debt in
                // both modes.
                return Translator.GetText(value > 0 ? LocalizableStrings.Finances_OverBilling : LocalizableStrings.Finances_Debt);
            }
        }

        #endregion
    }
}
