/*
 * Maps a customer-service task type to its button background drawable, one drawable per named
 * type, loaded through the application context. It pairs with TaskTypeToIconConverter, which maps
 * the same ten types to icon names. A task button's background and icon therefore come from the
 * same type value.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales customer task type and returns corresponding background.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TaskTypeToBackgroundConverter : MvxValueConverter<CustomerTaskType, Drawable>
    {
        protected override Drawable Convert(CustomerTaskType value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each named type has its own drawable, named background_customer_service_, then the
            // type name, then _button. There are two exceptions: ELECTRICITY uses electric and GAS
            // uses gas_task.
            switch (value)
            {
                case CustomerTaskType.WATER:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_water_button);
                case CustomerTaskType.ELECTRICITY:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_electric_button);
                case CustomerTaskType.HEATING:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_heating_button);
                case CustomerTaskType.GAS:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_gas_task_button);
                case CustomerTaskType.BUILDING:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_building_button);
                case CustomerTaskType.BUILDING_AREA:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_building_area_button);
                case CustomerTaskType.SECURITY:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_security_button);
                case CustomerTaskType.ADMINISTRATION:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_administration_button);
                case CustomerTaskType.ACCOUNTING:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_accounting_button);
                // OTHER has its own case even though the default returns the same drawable, so the
                // enum value is also mapped by name.
                case CustomerTaskType.OTHER:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_other_button);
                // The default repeats the OTHER drawable, so an unlisted task type is shown as
                // OTHER rather than with no background.
                default:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_other_button);
            }
        }
    }
}
