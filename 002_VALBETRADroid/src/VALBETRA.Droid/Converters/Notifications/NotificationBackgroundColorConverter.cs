/*
 * Computes a notification row's background color from its read status. Version notifications are
 * handled apart from that, by whether they announce a new version.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Graphics;

using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Droid.Extensions;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Notifications
{
    public class NotificationBackgroundColorConverter : MvxValueConverter<NotificationStatus, Color>
    {
        protected override Color Convert(NotificationStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be the NotificationPOCO itself; a parameter of any other type
            // throws on this cast.
            NotificationPOCO notification = (NotificationPOCO)parameter;

            // Version notifications ignore the bound read status entirely and return before it is
            // checked.
            if (notification.Type == NotificationType.VERSION)
            {
                if (notification.IsNewVersion)
                {
                    return ColorExtensions.GetColorFromResources(2131034818);
                }
                else
                {
                    return ColorExtensions.GetColorFromResources(2131034819);
                }
            }

            if (value == NotificationStatus.UNREAD)
            {
                // Unlike the version branch, these colors are read from the resources as strings
                // and then parsed with Color.ParseColor.
                return Color.ParseColor(Application.Context.Resources.GetString(2131034822));
            }
            else
            {
                return Color.ParseColor(Application.Context.Resources.GetString(2131034792));
            }
        }
    }
}
