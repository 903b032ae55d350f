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
                case CustomerTaskType.Water:
                    return "res:customer_service_water_icon";
                case CustomerTaskType.Electric:
                    return "res:customer_service_electricity_icon";
                case CustomerTaskType.Heat:
                    return "res:customer_service_heating_icon";
                case CustomerTaskType.Gas:
                    return "res:customer_service_gas_icon";
                case CustomerTaskType.Building:
                    return "res:customer_service_building_icon";
                case CustomerTaskType.BuildingArea:
                    return "res:customer_service_building_area_icon";
                case CustomerTaskType.Security:
                    return "res:customer_service_security_icon";
                case CustomerTaskType.Administration:
                    return "res:customer_service_administration_icon";
                case CustomerTaskType.Accounting:
                    return "res:customer_service_accounting_icon";
                case CustomerTaskType.Others:
                    return "res:customer_service_other_icon";
                default:
                    return "res:customer_service_other_icon";
            }
        }
    }
}
