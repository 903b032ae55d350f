/*
 * Maps a customer-service task type to a res:-prefixed icon name for an image binding. It covers
 * the same ten types as TaskTypeToBackgroundConverter.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales customer task type and returns corresponding task icon.
    /// </summary>
    public class TaskTypeToIconConverter : MvxValueConverter<CustomerTaskType, string>
    {
        protected override string Convert(CustomerTaskType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Icon names are customer_service_, then the lower-case type name, then _icon. For
                // example, WATER gives res:customer_service_water_icon.
                case CustomerTaskType.WATER:
                    return "res:customer_service_water_icon";
                case CustomerTaskType.ELECTRICITY:
                    return "res:customer_service_electricity_icon";
                case CustomerTaskType.HEATING:
                    return "res:customer_service_heating_icon";
                case CustomerTaskType.GAS:
                    return "res:customer_service_gas_icon";
                case CustomerTaskType.BUILDING:
                    return "res:customer_service_building_icon";
                case CustomerTaskType.BUILDING_AREA:
                    return "res:customer_service_building_area_icon";
                case CustomerTaskType.SECURITY:
                    return "res:customer_service_security_icon";
                case CustomerTaskType.ADMINISTRATION:
                    return "res:customer_service_administration_icon";
                case CustomerTaskType.ACCOUNTING:
                    return "res:customer_service_accounting_icon";
                case CustomerTaskType.OTHER:
                    return "res:customer_service_other_icon";
                default:
                    // Unlisted types get the OTHER icon, matching the fallback in
                    // TaskTypeToBackgroundConverter, so icon and background agree for any type
                    // without a case.
                    return "res:customer_service_other_icon";
            }
        }
    }
}
