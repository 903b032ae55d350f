/*
 * Chooses a transaction icon path from the transaction type and the payment direction passed as
 * the parameter. Each group of types has a credit icon and a _debit variant.
 */
using VALBETRA.Core.Units.Associations.Enums.Payments;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class TransactionTypeIconConverter : MvxValueConverter<TransactionType, string>
{
    protected override string Convert(TransactionType value, Type targetType, object parameter, CultureInfo culture)
    {
        // The parameter is unboxed before the switch, so it must be a boxed PaymentDirection even
        // for types that end in the empty default. A null parameter throws here.
        var direction = (PaymentDirection)parameter;
        
        switch (value)
        {
            // Both counterparty types share the company icons. Any direction other than CREDIT
            // picks the _debit variant.
            case TransactionType.COUNTERPARTY:
            case TransactionType.OTHER_COUNTERPARTY:
                return direction == PaymentDirection.CREDIT ? "res:transaction_icon_company" : "res:transaction_icon_company_debit";
            // SALARY reuses the employee icons, so EMPLOYEE or SALARY with CREDIT both give
            // res:transaction_icon_employee.
            case TransactionType.EMPLOYEE:
            case TransactionType.SALARY:
                return direction == PaymentDirection.CREDIT ? "res:transaction_icon_employee" : "res:transaction_icon_employee_debit";
            case TransactionType.OTHER:
                return direction == PaymentDirection.CREDIT ? "res:transaction_icon_other" : "res:transaction_icon_other_debit";
            default:
                return "";
        }
    }
}
