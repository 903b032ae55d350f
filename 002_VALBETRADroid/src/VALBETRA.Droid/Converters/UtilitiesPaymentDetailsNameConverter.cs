/*
 * Chooses the name to show for a bill from the list of details passed as the parameter.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using MvvmCross.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VALBETRA.Droid.Converters;

public class UtilitiesPaymentDetailsNameConverter : MvxValueConverter<string, string>
{
    protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
    {
        // A parameter that is not a List<BillFlowItemDetail>, null included, becomes null here, so
        // the bound value is returned.
        var paymentDetails = parameter as List<BillFlowItemDetail>;

        if(paymentDetails == null || paymentDetails.Count == 0)
            return value;

        // With exactly one detail, that detail's Name replaces the bound value, and it may itself
        // be null. With two or more details the bound value is returned.
        if(paymentDetails.Count == 1)
            return paymentDetails.FirstOrDefault()?.Name;

        return value;
    }
}
