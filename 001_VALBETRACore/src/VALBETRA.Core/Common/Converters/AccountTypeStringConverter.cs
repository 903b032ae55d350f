/*
 * Turns a nullable bank account type into a localized label for binding, and treats a missing
 * value as the cashbox rather than as an unknown account.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Finances;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Account type string converter.
    /// </summary>
    public class AccountTypeStringConverter : MvxValueConverter<BankAccountType?, string>
    {
        #region -- Overrides --

        protected override string Convert(BankAccountType? value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // A null account type has its own label, so a view bound to null shows the cashbox
            // text instead of an empty string.
            if (value.HasValue)
            {
                switch (value.Value)
                {
                    case BankAccountType.CURRENT:
                        return Translator.GetText(LocalizableStrings.Finances_AccountType_Current);
                    case BankAccountType.DEPOSIT:
                        return Translator.GetText(LocalizableStrings.Finances_AccountType_Deposit);
                    case BankAccountType.CREDIT:
                        return Translator.GetText(LocalizableStrings.Finances_AccountType_Credit);
                    case BankAccountType.BUDGET:
                        return Translator.GetText(LocalizableStrings.Finances_AccountType_Budget);
                }
            }
            else
            {
                return Translator.GetText(LocalizableStrings.Finances_AccountType_Cashbox);
            }

            // Reached only for a non-null value outside the four listed account types, which
            // yields an empty label.
            return string.Empty;
        }

        #endregion
    }
}
