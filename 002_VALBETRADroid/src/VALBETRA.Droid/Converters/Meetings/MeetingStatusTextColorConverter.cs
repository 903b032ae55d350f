/*
 * Colors a meeting status label with one of three color resources, one each for IN_PROGRESS and
 * FINISHED and one shared by all other statuses.
 */
using System;
using System.Globalization;

using Android.Graphics;

using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Droid.Extensions;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingStatusTextColorConverter : MvxValueConverter<MeetingStatus, Color>
    {
        protected override Color Convert(MeetingStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MeetingStatus.IN_PROGRESS:
                    return ColorExtensions.GetColorFromResources(2131034164);

                case MeetingStatus.FINISHED:
                    return ColorExtensions.GetColorFromResources(2131034789);

                // INVITATION_SIGNING falls through to the default branch, so it and any unlisted
                // status get the same color. Giving it a color of its own means splitting it off
                // from default.
                case MeetingStatus.INVITATION_SIGNING:
                default:
                    return ColorExtensions.GetColorFromResources(2131034802);
            }
        }
    }
}
