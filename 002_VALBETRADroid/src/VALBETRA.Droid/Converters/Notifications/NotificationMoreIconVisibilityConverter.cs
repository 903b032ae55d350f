/*
 * Hides the more icon for VERSION notifications with Gone. Every other notification type,
 * including any added later, shows it.
 */
using System;
using System.Globalization;

using Android.Views;

using VALBETRA.Core.Units.Notifications.Enums;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Notifications
{
    public class NotificationMoreIconVisibilityConverter : MvxValueConverter<NotificationType, ViewStates>
    {
        protected override ViewStates Convert(NotificationType value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == NotificationType.VERSION)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
