/*
 * Returns true when the bound nullable task status equals the status given as the converter
 * parameter, so a null status never matches.
 */
using Android.Runtime;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.CustomerService
{
    [Preserve(AllMembers = true)]
    public class ProceedStatusSelectedConverter : MvxValueConverter<CustomerTaskStatus?, bool>
    {
        protected override bool Convert(CustomerTaskStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must arrive boxed as a long; it is unboxed to long and then cast to
            // the status type.
            var requiedCategory = (CustomerTaskStatus?)(long)parameter;
            return value == requiedCategory;
        }
    }
}
