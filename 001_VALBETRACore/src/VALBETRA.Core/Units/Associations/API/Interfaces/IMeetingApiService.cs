/*
 * Meeting and voting calls: lists meetings, reads one, and manages participants, voting lists,
 * signing and the meeting's end. Meeting-level calls take a meetingId and participant-level calls
 * a participantId; DeleteMeetingFile takes only a fileId and returns the updated meeting. Unlike
 * most services here, the paged calls have no defaults, so page and size must always be passed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IMeetingApiService
    {
        Task<TryApiResult<List<SimpleMeeting>>> GetUnsignedMeetings();
        Task<TryApiResult<PageableResponse<SimpleMeeting>>> GetMeetingsByAssociation(string associationId, int page, int size);
        Task<TryApiResult<FullMeeting>> GetMeeting(string meetingId);
        Task<TryApiResult<DeeplinkResponse>> GetSignLink(string meetingId, string fileId);
        /// <summary>
        /// answersList maps each string key to a bool answer.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> SetVotingList(string meetingId, Dictionary<string, bool> answersList);
        /// <summary>
        /// The same filter type also selects the participants for NotifyParticipants.
        /// </summary>
        Task<TryApiResult<MeetingParticipantsResponse>> GetMeetingsParticipants(string meetingId, MeetingParticipantsFilterData filterData, int page, int size);
        Task<TryApiResult<MeetingParticipant>> GetMeetingParticipant(string participantId);
        /// <summary>
        /// ChangeOffline, DeleteVotingList and ChangeNotified each return the updated participant.
        /// </summary>
        Task<TryApiResult<MeetingParticipant>> ChangeOffline(string participantId);
        Task<TryApiResult<MeetingParticipant>> DeleteVotingList(string participantId);
        Task<TryApiResult<MeetingParticipant>> ChangeNotified(string participantId);
        Task<TryApiResult<object>> SetParticipantAnswers(string participantId, List<SetParticipantAnswersData> answersData);
        Task<TryApiResult<object>> NotifyParticipants(string meetingId, MeetingParticipantsFilterData filterData);
        Task<TryApiResult<VotingResultsResponse>> GetVotingResults(string meetingId);
        Task<TryApiResult<ParticipantsCountResponse>> GetParticipantsCount(string meetingId);
        Task<TryApiResult<object>> StartVotingListSigning(string meetingId);
        Task<TryApiResult<object>> ChangeMeetingFinishDate(string meetingId, DateTime date);
        Task<TryApiResult<object>> FinishMeeting(string meetingId);
        Task<TryApiResult<FullMeeting>> DeleteMeetingFile(string fileId);
    }
}
