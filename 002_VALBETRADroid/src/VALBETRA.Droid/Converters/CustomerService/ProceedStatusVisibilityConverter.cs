/*
 * Hides the bound view with Gone when the task status equals the status passed as the converter
 * parameter, and shows it for every other status.
 */
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.CustomerService
{
    [Preserve(AllMembers = true)]
    public class ProceedStatusVisibilityConverter : MvxValueConverter<CustomerTaskStatus, ViewStates>
    {
        protected override ViewStates Convert(CustomerTaskStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed long, which is unboxed and then cast to the status
            // enum.
            var requiedCategory = (CustomerTaskStatus)(long)parameter;

            if (value != requiedCategory)
                return ViewStates.Visible;

            return ViewStates.Gone;
        }
    }
}
