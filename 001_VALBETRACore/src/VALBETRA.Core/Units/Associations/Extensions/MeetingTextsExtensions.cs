/*
 * Maps a MeetingType to the translation key for a title, invitation, voting list or file name.
 * Most methods give MEETING_LAW_3270 and MEETING_LAW_2866_III the same general key and give
 * INITIALS_LAW_3270 its own key. The voting-list methods instead group both 3270 types and treat
 * MEETING_LAW_2866_III separately. Every method returns an empty string for any other MeetingType.
 */
using System;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class MeetingTextsExtensions
    {
        public static string GetMeetingTitleWithNewLine(this MeetingType type)
        {
            switch (type)
            {
                case MeetingType.INITIALS_LAW_3270:
                    return Translator.GetText("Meeting.OpenView.Initial.Title");
                case MeetingType.MEETING_LAW_3270:
                case MeetingType.MEETING_LAW_2866_III:
                    return Translator.GetText("Meeting.OpenView.Title");
                default:
                    return string.Empty;
            }
        }

        public static string GetMeetingTitle(this MeetingType type)
        {
            switch (type)
            {
                case MeetingType.INITIALS_LAW_3270:
                    return Translator.GetText("Meetings.InitialMeeting.Title");
                case MeetingType.MEETING_LAW_3270:
                case MeetingType.MEETING_LAW_2866_III:
                    return Translator.GetText("Meetings.GeneralMeeting.Title");
                default:
                    return string.Empty;
            }
        }

        public static string GetInvitationTitle(this MeetingType type)
        {
            switch (type)
            {
                case MeetingType.INITIALS_LAW_3270:
                    return Translator.GetText("Meetings.Invitation.Initial.Title");
                case MeetingType.MEETING_LAW_3270:
                case MeetingType.MEETING_LAW_2866_III:
                    return Translator.GetText("Meetings.Invitation.Title");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// offline is read only for MEETING_LAW_2866_III, where it selects the bulletin title over
        /// the voting-list title. Both 3270 types share one title whatever the flag is.
        /// </summary>
        public static string GetVotingListTitle(this MeetingType type, bool offline)
        {
            switch (type)
            {
                case MeetingType.MEETING_LAW_2866_III:
                    if (offline)
                        return Translator.GetText("Meeting.Bulletin.Title");
                    else
                        return Translator.GetText("Meeting.VotingList.Title");
                case MeetingType.MEETING_LAW_3270:
                case MeetingType.INITIALS_LAW_3270:
                    return Translator.GetText("Meeting.VotingList.NewLaw.Title");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// signedOffline chooses between the offline and online file title. offline is read only
        /// for MEETING_LAW_2866_III when signedOffline is true, to choose the bulletin file over
        /// the voting-list file.
        /// </summary>
        public static string GetVotingListFileTitle(this MeetingType type, bool offline, bool signedOffline)
        {
            switch (type)
            {
                case MeetingType.MEETING_LAW_2866_III:
                    if (signedOffline)
                    {
                        if (offline)
                            return Translator.GetText("Meeting.BulletinFile.Offline");
                        else
                            return Translator.GetText("Meeting.VotingListFile.Offline");
                    }
                    else
                        return Translator.GetText("Meeting.VotingListFile.Online");
                case MeetingType.MEETING_LAW_3270:
                case MeetingType.INITIALS_LAW_3270:
                    if (signedOffline)
                        return Translator.GetText("Meeting.VotingListFile.NewLaw.Offline");
                    else
                        return Translator.GetText("Meeting.VotingListFile.NewLaw.Online");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Here the two 3270 types get separate file-name keys, unlike GetVotingListFileTitle,
        /// which groups them. offline again matters only for MEETING_LAW_2866_III.
        /// </summary>
        public static string GetVotingListFileTitleForProgress(this MeetingType type, bool offline)
        {
            switch (type)
            {
                case MeetingType.MEETING_LAW_2866_III:
                    if (offline)
                        return Translator.GetText("Meeting.Progress.Bulletin.FileName");
                    else
                        return Translator.GetText("Meeting.Progress.VotingList.FileName");
                case MeetingType.INITIALS_LAW_3270:
                    return Translator.GetText("Meeting.Progress.VotingList.NewLaw.Initial.FileName");
                case MeetingType.MEETING_LAW_3270:
                    return Translator.GetText("Meeting.Progress.VotingList.NewLaw.FileName");
                default:
                    return string.Empty;
            }
        }
    }
}
