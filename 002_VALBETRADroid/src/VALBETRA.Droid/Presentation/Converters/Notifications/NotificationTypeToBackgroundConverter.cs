using System;
using System.Globalization;

using Android.App;
using Android.Graphics.Drawables;
using Android.Runtime;

using AndroidX.Core.Content;

using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Notifications
{
    [Preserve(AllMembers = true)]
    public class NotificationTypeToBackgroundConverter : MvxValueConverter<NotificationType, Drawable>
    {
        protected override Drawable Convert(NotificationType value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == NotificationType.Version && parameter is VersionPriority versionPriority)
            {
                switch (versionPriority)
                {
                    case VersionPriority.Critical:
                    return ContextCompat.GetDrawable(Application.Context, 2131166155);
                    case VersionPriority.High:
                    return ContextCompat.GetDrawable(Application.Context, 2131166154);
                    case VersionPriority.Warning:
                    return ContextCompat.GetDrawable(Application.Context, 2131166153);
                    case VersionPriority.Low:
                    return ContextCompat.GetDrawable(Application.Context, 2131166152);
                }
            }

            switch (value)
            {
                case NotificationType.AnnouncementCreated:
                case NotificationType.AnnouncementModified:
                case NotificationType.AnnouncementDeleted:
                    return ContextCompat.GetDrawable(Application.Context, 2131165848);
                case NotificationType.DiscussionCreated:
                case NotificationType.DiscussionModified:
                case NotificationType.DiscussionDeleted:
                    return ContextCompat.GetDrawable(Application.Context, 2131165855);
                case NotificationType.PollCreated:
                case NotificationType.PollModified:
                case NotificationType.PollDeleted:
                    return ContextCompat.GetDrawable(Application.Context, 2131165863);
                case NotificationType.PollClosed:
                case NotificationType.PollStoped:
                case NotificationType.PollPublished:
                case NotificationType.PollTerminatedOrAlmostTerminated:
                case NotificationType.PollResultPublished:
                case NotificationType.MultiQuestionPollResultPublished:
                    return ContextCompat.GetDrawable(Application.Context, 2131165869);
                case NotificationType.PaymentCreated:
                case NotificationType.PaymentForAllAparmentsCreated:
                    return ContextCompat.GetDrawable(Application.Context, 2131165861);
                case NotificationType.TariffChanged:
                    return ContextCompat.GetDrawable(Application.Context, 2131165867);
                case NotificationType.ApartmentCreated:
                case NotificationType.ApartmentDeleted:
                case NotificationType.CommonApartmentCreated:
                case NotificationType.MyApartmentDeleted:
                case NotificationType.MyApartmentCreated:
                case NotificationType.MyCommonApartmentCreated:
                case NotificationType.ApartmentNumberChanged:
                    return ContextCompat.GetDrawable(Application.Context, 2131165850);
                case NotificationType.System:
                    return ContextCompat.GetDrawable(Application.Context, 2131165865);
                case NotificationType.ApartmentWaitingApproval:
                case NotificationType.ApartmentApproveRejectChanged:
                case NotificationType.ApartmentActiveNotificationChanged:
                case NotificationType.ApartmentZeroBalanceNotificationChanged:
                    return ContextCompat.GetDrawable(Application.Context, 2131165853);
                case NotificationType.IntercomFeaturesChanged:
                    return ContextCompat.GetDrawable(Application.Context, 2131165859);
                case NotificationType.NewMeeting:
                    return ContextCompat.GetDrawable(Application.Context, 2131165857);
                case NotificationType.Counters:
                    return ContextCompat.GetDrawable(Application.Context, 2131165852);
                case NotificationType.Unknown:
                default:
                    return ContextCompat.GetDrawable(Application.Context, 2131165865);
            }
        }
    }
}
