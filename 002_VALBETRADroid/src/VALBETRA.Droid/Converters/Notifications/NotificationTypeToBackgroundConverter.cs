/*
 * Picks the background drawable for a notification's type icon. Version notifications are first
 * matched on the VersionPriority passed as the converter parameter, using the same four drawables
 * as VersionIconBackgroundConverter. Every other type goes to a switch that groups related types
 * onto one shared drawable, mirroring the groups in NotificationTypeToImageConverter; so does a
 * version notification whose parameter is not a handled VersionPriority.
 */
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
    /// <summary>
    /// Preserve with AllMembers asks the linker to keep this converter's members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NotificationTypeToBackgroundConverter : MvxValueConverter<NotificationType, Drawable>
    {
        protected override Drawable Convert(NotificationType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type pattern rejects null and any non-VersionPriority parameter without
            // throwing, so those calls go straight on to the type switch.
            if (value == NotificationType.VERSION && parameter is VersionPriority versionPriority)
            {
                // A priority outside these four cases leaves this switch without returning, and
                // execution continues into the type switch below.
                switch (versionPriority)
                {
                    case VersionPriority.CRITICAL:
                    return ContextCompat.GetDrawable(Application.Context, 2131166155);
                    case VersionPriority.MAJOR:
                    return ContextCompat.GetDrawable(Application.Context, 2131166154);
                    case VersionPriority.MINOR:
                    return ContextCompat.GetDrawable(Application.Context, 2131166153);
                    case VersionPriority.TRIVIAL:
                    return ContextCompat.GetDrawable(Application.Context, 2131166152);
                }
            }

            // VERSION has no case here, so a version notification that reaches this point gets the
            // default drawable.
            switch (value)
            {
                // The added, comment and rating events of one publication kind share a single
                // drawable. A new publication event type must be listed under its kind, or it
                // falls to default.
                case NotificationType.PUBLICATION_ANNOUNCEMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_COMMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_RATED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165848);
                case NotificationType.PUBLICATION_DISCUSSION_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_COMMENT_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_RATED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165855);
                case NotificationType.PUBLICATION_POLL_ADDED:
                case NotificationType.PUBLICATION_POLL_COMMENT_ADDED:
                case NotificationType.PUBLICATION_POLL_RATED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165863);
                // Voting has more members than the other publication kinds because its
                // not-answered and finished results share the voting drawable too.
                case NotificationType.PUBLICATION_VOTING_ADDED:
                case NotificationType.PUBLICATION_VOTING_RATED:
                case NotificationType.PUBLICATION_VOTING_COMMENT_ADDED:
                case NotificationType.PUBLICATION_VOTING_NOT_ANSWERED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_ACCEPTED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_NOT_ACCEPTED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165869);
                case NotificationType.PAYMENT_RENT_ADDED:
                case NotificationType.PAYMENT_RENT_CHANGED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165861);
                case NotificationType.MANAGEMENT_TARIFF_CHANGED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165867);
                // All seven apartment event types share one drawable, as the four order event
                // types below share another.
                case NotificationType.APARTMENT_INFO:
                case NotificationType.APARTMENT_ADDED:
                case NotificationType.APARTMENT_APPLICATION:
                case NotificationType.APARTMENT_APPLICATION_APPROVED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED_BY_TOP_MANAGER:
                case NotificationType.APARTMENT_INVITE_BY_USER:
                case NotificationType.APARTMENT_INVITE_APPROVED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165850);
                case NotificationType.SYSTEM_INFO:
                    return ContextCompat.GetDrawable(Application.Context, 2131165865);
                case NotificationType.NEW_ORDER:
                case NotificationType.ORDER_STATUS_CHANGED:
                case NotificationType.ORDER_REMOVED:
                case NotificationType.ORDER_SUBSCRIBED:
                    return ContextCompat.GetDrawable(Application.Context, 2131165853);
                case NotificationType.OWNER_NOTIFICATION:
                    return ContextCompat.GetDrawable(Application.Context, 2131165859);
                case NotificationType.MEETING:
                    return ContextCompat.GetDrawable(Application.Context, 2131165857);
                case NotificationType.COUNTER:
                    return ContextCompat.GetDrawable(Application.Context, 2131165852);
                // The default uses the same drawable id as SYSTEM_INFO, so any unlisted type gets
                // the same background as a system notification.
                default:
                    return ContextCompat.GetDrawable(Application.Context, 2131165865);
            }
        }
    }
}
