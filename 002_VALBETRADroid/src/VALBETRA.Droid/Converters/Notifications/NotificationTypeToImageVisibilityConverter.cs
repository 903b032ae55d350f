/*
 * Shows the notification type image only for MIDDLE priority notifications. Every other priority,
 * including any added later, hides it with Gone.
 */
using System;
using System.Globalization;

using Android.Views;

using VALBETRA.Core.Units.Notifications.Enums;

using MvvmCross.Converters;
using MvvmCross;

namespace VALBETRA.Droid.Converters.Notifications
{
    [Preserve(AllMembers = true)]
    public class NotificationTypeToImageVisibilityConverter : MvxValueConverter<NotificationPriority, ViewStates>
    {
        protected override ViewStates Convert(NotificationPriority value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == NotificationPriority.MIDDLE)
            {
                return ViewStates.Visible;
            }

            return ViewStates.Gone;
        }
    }
}
