/*
 * Picks the background drawable of a customer-service task from its status, loading each drawable
 * through the application context.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using VALBETRA.Core.Resources;
using System;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using MvvmCross.Converters;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales customer task status and outputs corresponding background
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TaskStatusToBackgroundConverter : MvxValueConverter<CustomerTaskStatus, Drawable>
    {
        protected override Drawable Convert(CustomerTaskStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // The drawable names do not match the enum names one for one. IN_PROGRESS uses the
                // accepted background and DONE uses the completed one.
                case CustomerTaskStatus.NEW:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_created_task);
                case CustomerTaskStatus.DONE:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_completed_task);
                case CustomerTaskStatus.IN_PROGRESS:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_accepted_task);
                // Any status other than NEW, DONE and IN_PROGRESS gets the deleted-task
                // background. A status without a case here therefore shows as deleted.
                default:
                    return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_customer_service_deleted_task);
            }
        }
    }
}
