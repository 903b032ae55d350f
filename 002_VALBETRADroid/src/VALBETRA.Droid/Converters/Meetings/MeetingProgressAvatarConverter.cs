/*
 * Picks a meeting participant's avatar. Users with no id, or whose registration status is not
 * ACTIVE, get a fixed placeholder; everyone else gets their avatar passed through GetImagesUri at
 * the Middle photo size.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Authorization.Enums;

using Extend;
using MvvmCross;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingProgressAvatarConverter : MvxValueConverter<MeetingParticipantUser, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(MeetingParticipantUser value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value.UserId) ||
                value.UserStatus != RegistrationStatus.ACTIVE)
            {
                return "res:meeting_avatar_not_registered_placeholder";
            }

            return value.UserAvatar.GetImagesUri(PhotoSize.Middle);
        }
    }
}
