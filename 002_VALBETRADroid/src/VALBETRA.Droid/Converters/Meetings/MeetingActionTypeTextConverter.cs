/*
 * Turns a meeting administration action into its localized button caption by looking up one
 * translation key per action through Translator.GetText. Values outside the five handled actions
 * yield an empty string, so the bound text receives nothing to show.
 */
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
        /// <summary>
        /// Preserve with AllMembers asks the linker to keep these members, even though nothing in
        /// this file calls them directly.
        /// </summary>
        [Preserve(AllMembers = true)]
        protected override string Convert(AdministrateMeetingActionType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case AdministrateMeetingActionType.StartOnlineVoting: return Translator.GetText("Meeting.Action.StartVoting.Button");

                case AdministrateMeetingActionType.ContinueVoting: return Translator.GetText("Meeting.Action.ContinueMeeting.Button");

                case AdministrateMeetingActionType.FinishMeeting: return Translator.GetText("Meeting.Action.Finish.Button");

                case AdministrateMeetingActionType.Activity: return Translator.GetText("Meeting.Action.Activity.Button");

                case AdministrateMeetingActionType.Results: return Translator.GetText("Meeting.Action.VotingResult.Button");

                default: return string.Empty;
            }
        }
    }
}
