/*
 * Chooses the credit icon path for CREDIT payments. Every other direction value falls back to the
 * debit icon, so only CREDIT is tested.
 */
using VALBETRA.Core.Units.Associations.Enums.Payments;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class PaymentDirectionIconConverter : MvxValueConverter<PaymentDirection, string>
{
    protected override string Convert(PaymentDirection value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == PaymentDirection.CREDIT)
            return "res:finances_credit_icon";
        else
            return "res:finances_debit_icon";
    }
}
