/*
 * Checks a category check box when the bound category equals the category passed as the converter
 * parameter, which must be a boxed long cast to the enum.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.CustomerService
{
    public class SelectedCategoryTypeToCheckBoxConverter : MvxValueConverter<CustomerTaskCategoryType, bool>
    {
        protected override bool Convert(CustomerTaskCategoryType value, Type targetType, object parameter, CultureInfo culture)
        {
            var requiedCategory = (CustomerTaskCategoryType)(long)parameter;
            return value == requiedCategory;
        }
    }
}
