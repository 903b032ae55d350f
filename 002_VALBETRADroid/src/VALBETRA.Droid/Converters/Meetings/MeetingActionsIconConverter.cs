/*
 * Maps meeting administration actions to icon names with the res: prefix, which the image binding
 * resolves as drawable resources by name. Each of the five actions has its own icon, and any other
 * value returns an empty string.
 */
using System;
using System.Globalization;

using Android.Runtime;

using VALBETRA.Core.Units.Associations.Enums.Meeting;

using MvvmCross.Converters;

using Extend;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingActionsIconConverter : MvxValueConverter<AdministrateMeetingActionType, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(AdministrateMeetingActionType value, Type targetType, object parameter, CultureInfo culture)
        {
            // These cases cover the same five actions as MeetingActionTypeTextConverter, so each
            // button's icon and caption stay paired when an action is added to one switch and to
            // the other.
            switch (value)
            {
                case AdministrateMeetingActionType.StartOnlineVoting: return "res:association_meeting_start_voting";

                case AdministrateMeetingActionType.ContinueVoting: return "res:association_meeting_continue_voting";

                case AdministrateMeetingActionType.FinishMeeting: return "res:association_meeting_stop_meeting";

                case AdministrateMeetingActionType.Activity: return "res:association_meeting_activity";

                case AdministrateMeetingActionType.Results: return "res:association_meeting_view_results";

                default: return string.Empty;
            }
        }
    }
}
