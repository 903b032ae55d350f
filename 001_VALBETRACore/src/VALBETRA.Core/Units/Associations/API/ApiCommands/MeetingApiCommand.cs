/*
 * Names the twenty meeting requests. Most share a name with an IMeetingApiService method;
 * DownloadFile and UploadFile have none there, and the interface spells the single-participant
 * call GetMeetingParticipant rather than GetMeetingsParticipant.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum MeetingApiCommand
    {
        ChangeMeetingFinishDate,

        ChangeNotified,

        ChangeOffline,

        DeleteMeetingFile,

        DeleteVotingList,

        DownloadFile,

        FinishMeeting,

        GetMeeting,

        GetMeetingsByAssociation,

        GetMeetingsParticipant,

        GetMeetingsParticipants,

        GetParticipantsCount,

        GetSignLink,

        GetUnsignedMeetings,

        GetVotingResults,

        NotifyParticipants,

        SetParticipantAnswers,

        SetVotingList,

        StartVotingListSigning,

        UploadFile
    }
}
