/*
 * Names the icon shown for a notification type, as a res: resource name that the image binding
 * resolves. Related event types share one icon: the added, commented and rated events of each
 * publication kind, both rent payment events, all apartment events and all order events. The
 * groups match those in NotificationTypeToBackgroundConverter, so moving a type in one switch
 * means moving it in the other to keep the icon and background paired.
 */
using System;
using System.Globalization;

using Android.Runtime;

using VALBETRA.Core.Units.Notifications.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Notifications
{
    [Preserve(AllMembers = true)]
    public class NotificationTypeToImageConverter : MvxValueConverter<NotificationType, string>
    {
        protected override string Convert(NotificationType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case NotificationType.PUBLICATION_ANNOUNCEMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_COMMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_RATED:
                    return "res:notification_type_announcement_icon";
                case NotificationType.PUBLICATION_DISCUSSION_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_COMMENT_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_RATED:
                    return "res:notification_type_discussion_icon";
                case NotificationType.PUBLICATION_POLL_ADDED:
                case NotificationType.PUBLICATION_POLL_COMMENT_ADDED:
                case NotificationType.PUBLICATION_POLL_RATED:
                    return "res:notification_type_poll_icon";
                // Voting lists six types because its not-answered and both finished outcomes use
                // the same voting icon as its added, rated and commented events.
                case NotificationType.PUBLICATION_VOTING_ADDED:
                case NotificationType.PUBLICATION_VOTING_RATED:
                case NotificationType.PUBLICATION_VOTING_COMMENT_ADDED:
                case NotificationType.PUBLICATION_VOTING_NOT_ANSWERED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_ACCEPTED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_NOT_ACCEPTED:
                    return "res:notification_type_voting_icon";
                case NotificationType.PAYMENT_RENT_ADDED:
                case NotificationType.PAYMENT_RENT_CHANGED:
                    return "res:notification_type_payment_icon";
                case NotificationType.MANAGEMENT_TARIFF_CHANGED:
                    return "res:notification_type_tariff_icon";
                case NotificationType.APARTMENT_INFO:
                case NotificationType.APARTMENT_ADDED:
                case NotificationType.APARTMENT_APPLICATION:
                case NotificationType.APARTMENT_APPLICATION_APPROVED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED_BY_TOP_MANAGER:
                case NotificationType.APARTMENT_INVITE_BY_USER:
                case NotificationType.APARTMENT_INVITE_APPROVED:
                    return "res:notification_type_apartment_icon";
                case NotificationType.SYSTEM_INFO:
                    return "res:notification_type_system_icon";
                case NotificationType.NEW_ORDER:
                case NotificationType.ORDER_STATUS_CHANGED:
                case NotificationType.ORDER_REMOVED:
                case NotificationType.ORDER_SUBSCRIBED:
                    return "res:notification_type_customer_service_icon";
                case NotificationType.OWNER_NOTIFICATION:
                    return "res:notification_type_owner_icon";
                case NotificationType.MEETING:
                    return "res:notification_type_meeting_icon";
                // VERSION has its own icon here, while the background converter handles version
                // notifications through the priority parameter instead of a case in its type
                // switch.
                case NotificationType.VERSION:
                    return "res:version_icon";
                case NotificationType.COUNTER:
                    return "res:notification_counter_icon";
                // Unlisted types return an empty string rather than a resource name. This differs
                // from the background converter, whose default still yields the SYSTEM_INFO
                // drawable.
                default:
                    return string.Empty;
            }
        }
    }
}
