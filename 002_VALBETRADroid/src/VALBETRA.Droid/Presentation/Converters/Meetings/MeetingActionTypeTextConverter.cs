using System;
using System.Globalization;

using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Meeting;

using MvvmCross.Converters;
using MvvmCross;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingActionTypeTextConverter : MvxValueConverter<AdministrateMeetingActionType, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(AdministrateMeetingActionType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case AdministrateMeetingActionType.StartVoting: return Translator.GetText("Meeting.Action.StartVoting.Button");

                case AdministrateMeetingActionType.ContinueVoting: return Translator.GetText("Meeting.Action.ContinueMeeting.Button");

                case AdministrateMeetingActionType.FinishMeeting: return Translator.GetText("Meeting.Action.Finish.Button");

                case AdministrateMeetingActionType.ActivityOnMeeting: return Translator.GetText("Meeting.Action.Activity.Button");

                case AdministrateMeetingActionType.ViewVotingResult: return Translator.GetText("Meeting.Action.VotingResult.Button");

                default: return string.Empty;
            }
        }
    }
}
