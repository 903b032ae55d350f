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
                case NotificationType.AnnouncementCreated:
                case NotificationType.AnnouncementModified:
                case NotificationType.AnnouncementDeleted:
                    return "res:notification_type_announcement_icon";
                case NotificationType.DiscussionCreated:
                case NotificationType.DiscussionModified:
                case NotificationType.DiscussionDeleted:
                    return "res:notification_type_discussion_icon";
                case NotificationType.PollCreated:
                case NotificationType.PollModified:
                case NotificationType.PollDeleted:
                    return "res:notification_type_poll_icon";
                case NotificationType.PollClosed:
                case NotificationType.PollStoped:
                case NotificationType.PollPublished:
                case NotificationType.PollTerminatedOrAlmostTerminated:
                case NotificationType.PollResultPublished:
                case NotificationType.MultiQuestionPollResultPublished:
                    return "res:notification_type_voting_icon";
                case NotificationType.PaymentCreated:
                case NotificationType.PaymentForAllAparmentsCreated:
                    return "res:notification_type_payment_icon";
                case NotificationType.TariffChanged:
                    return "res:notification_type_tariff_icon";
                case NotificationType.ApartmentCreated:
                case NotificationType.ApartmentDeleted:
                case NotificationType.CommonApartmentCreated:
                case NotificationType.MyApartmentDeleted:
                case NotificationType.MyApartmentCreated:
                case NotificationType.MyCommonApartmentCreated:
                case NotificationType.ApartmentNumberChanged:
                    return "res:notification_type_apartment_icon";
                case NotificationType.System:
                    return "res:notification_type_system_icon";
                case NotificationType.ApartmentWaitingApproval:
                case NotificationType.ApartmentApproveRejectChanged:
                case NotificationType.ApartmentActiveNotificationChanged:
                case NotificationType.ApartmentZeroBalanceNotificationChanged:
                    return "res:notification_type_customer_service_icon";
                case NotificationType.IntercomFeaturesChanged:
                    return "res:notification_type_owner_icon";
                case NotificationType.NewMeeting:
                    return "res:notification_type_meeting_icon";
                case NotificationType.Version:
                    return "res:version_icon";
                case NotificationType.Counters:
                    return "res:notification_counter_icon";
                case NotificationType.Unknown:
                default:
                    return string.Empty;
            }
        }
    }
}
