/*
 * Wraps the meeting endpoints of the Organization API. Every method builds a URL with
 * ServerUrlFactory.CreatePrivateRestUrl from ApiType.Organization, a MeetingApiCommand and, in
 * most cases, an ordered array of query values. It then passes that URL to the injected
 * IPrivateRestApiService and returns the service's task unchanged. Request bodies are the caller's
 * DTOs or collections, except for the finish-date wrapper built here. The class keeps no state
 * besides the service, so its methods have no required call order.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    /// <summary>
    /// No method here is async. Each one returns the service's task directly, so an exception
    /// thrown while building the URL reaches the caller at call time and is not stored in a
    /// returned task.
    /// </summary>
    internal class MeetingApiService : IMeetingApiService
    {
        private readonly IPrivateRestApiService _restAttemptService;

        /// <summary>
        /// The service is stored without a null check, so a missing dependency shows up only as a
        /// NullReferenceException on the first method call.
        /// </summary>
        public MeetingApiService(IPrivateRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }

        /// <summary>
        /// This is the only meeting call with no query values, so the command alone picks the
        /// resource. The reply is a plain list, not a page.
        /// </summary>
        public Task<TryApiResult<List<SimpleMeeting>>> GetUnsignedMeetings()
        {
            return _restAttemptService.TryGetAsync<List<SimpleMeeting>>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Organization,
                MeetingApiCommand.GetUnsignedMeetings));
        }

        /// <summary>
        /// The query values go in the order association id, page, size. They carry no names, so
        /// this order must match the slots the command expects. Page and size are not range-checked
        /// here.
        /// </summary>
        public Task<TryApiResult<PageableResponse<SimpleMeeting>>> GetMeetingsByAssociation(string associationId, int page, int size)
        {
            return _restAttemptService.TryGetAsync<PageableResponse<SimpleMeeting>>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetMeetingsByAssociation,
                    queryParams: new object[]
                    {
                        associationId,
                        page,
                        size
                    }));
        }

        /// <summary>
        /// Reads one meeting as a FullMeeting, the same type that DeleteMeetingFile returns.
        /// </summary>
        public Task<TryApiResult<FullMeeting>> GetMeeting(string meetingId)
        {
            return _restAttemptService.TryGetAsync<FullMeeting>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetMeeting,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// Both ids are query values, meeting first and file second, so swapping them changes the
        /// URL that is built. The reply is a DeeplinkResponse.
        /// </summary>
        public Task<TryApiResult<DeeplinkResponse>> GetSignLink(string meetingId, string fileId)
        {
            return _restAttemptService.TryGetAsync<DeeplinkResponse>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetSignLink,
                    queryParams: new object[]
                    {
                        meetingId,
                        fileId
                    }));
        }

        /// <summary>
        /// Sends the dictionary as the PUT body, one true or false per string key. The body type is
        /// inferred from the argument, and this overload's result type is ResponseStatus.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> SetVotingList(string meetingId, Dictionary<string, bool> answersList)
        {
            return _restAttemptService.TryPutAsync(answersList, ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.SetVotingList,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// The filter object is the POST body, while meeting id, page and size go into the URL.
        /// Filtering and paging are therefore set in different places.
        /// </summary>
        public Task<TryApiResult<MeetingParticipantsResponse>> GetMeetingsParticipants(string meetingId,
            MeetingParticipantsFilterData filterData, int page, int size)
        {
            return _restAttemptService.TryPostAsync<MeetingParticipantsFilterData, MeetingParticipantsResponse>(filterData,
                ServerUrlFactory.CreatePrivateRestUrl(
                        apiType: ApiType.Organization,
                        MeetingApiCommand.GetMeetingsParticipants,
                        queryParams: new object[]
                        {
                            meetingId,
                            page,
                            size
                        }));
        }

        /// <summary>
        /// Takes a participant's own id, not a meeting id, and uses the command constant
        /// GetMeetingsParticipant.
        /// </summary>
        public Task<TryApiResult<MeetingParticipant>> GetMeetingParticipant(string participantId)
        {
            return _restAttemptService.TryGetAsync<MeetingParticipant>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetMeetingsParticipant,
                    queryParams: new object[]
                    {
                        participantId
                    }));
        }

        /// <summary>
        /// Like DeleteVotingList and ChangeNotified below, this takes only a participant id, sends
        /// a GET and reads the reply as a MeetingParticipant.
        /// </summary>
        public Task<TryApiResult<MeetingParticipant>> ChangeOffline(string participantId)
        {
            return _restAttemptService.TryGetAsync<MeetingParticipant>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.ChangeOffline,
                    queryParams: new object[]
                    {
                        participantId
                    }));
        }

        /// <summary>
        /// Has the same shape as ChangeOffline: one participant id as the only query value and a
        /// MeetingParticipant reply.
        /// </summary>
        public Task<TryApiResult<MeetingParticipant>> DeleteVotingList(string participantId)
        {
            return _restAttemptService.TryGetAsync<MeetingParticipant>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.DeleteVotingList,
                    queryParams: new object[]
                    {
                        participantId
                    }));
        }

        public Task<TryApiResult<MeetingParticipant>> ChangeNotified(string participantId)
        {
            return _restAttemptService.TryGetAsync<MeetingParticipant>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.ChangeNotified,
                    queryParams: new object[]
                    {
                        participantId
                    }));
        }

        /// <summary>
        /// Posts the whole answer list in one request for the given participant. The reply is read
        /// as object, so no typed payload comes back.
        /// </summary>
        public Task<TryApiResult<object>> SetParticipantAnswers(string participantId, List<SetParticipantAnswersData> answersData)
        {
            return _restAttemptService.TryPostAsync<List<SetParticipantAnswersData>, object>(answersData, ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.SetParticipantAnswers,
                    queryParams: new object[]
                    {
                        participantId
                    }));
        }

        /// <summary>
        /// Posts the same filter type as GetMeetingsParticipants but takes no page or size values.
        /// </summary>
        public Task<TryApiResult<object>> NotifyParticipants(string meetingId, MeetingParticipantsFilterData filterData)
        {
            return _restAttemptService.TryPostAsync<MeetingParticipantsFilterData, object>(filterData, ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.NotifyParticipants,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        public Task<TryApiResult<VotingResultsResponse>> GetVotingResults(string meetingId)
        {
            return _restAttemptService.TryGetAsync<VotingResultsResponse>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetVotingResults,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// Both GetVotingResults and this method take only the meeting id. They differ just in
        /// command and reply type.
        /// </summary>
        public Task<TryApiResult<ParticipantsCountResponse>> GetParticipantsCount(string meetingId)
        {
            return _restAttemptService.TryGetAsync<ParticipantsCountResponse>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.GetParticipantsCount,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// Sent as a GET with an object reply, like FinishMeeting. The command, not a body, selects
        /// the action.
        /// </summary>
        public Task<TryApiResult<object>> StartVotingListSigning(string meetingId)
        {
            return _restAttemptService.TryGetAsync<object>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.StartVotingListSigning,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// The DateTime is wrapped in a new ChangeMeetingFinishDate body with only Date set. The
        /// value is passed as given, so time-zone handling is left to the DTO's serialisation.
        /// </summary>
        public Task<TryApiResult<object>> ChangeMeetingFinishDate(string meetingId, DateTime date)
        {
            return _restAttemptService.TryPutAsync<ChangeMeetingFinishDate, object>(new ChangeMeetingFinishDate
                {Date = date}, ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.ChangeMeetingFinishDate,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        public Task<TryApiResult<object>> FinishMeeting(string meetingId)
        {
            return _restAttemptService.TryGetAsync<object>(ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.FinishMeeting,
                    queryParams: new object[]
                    {
                        meetingId
                    }));
        }

        /// <summary>
        /// The file is addressed by its id alone, with no meeting id. A bare new object() goes as
        /// the DELETE body because this TryDeleteAsync overload takes a body argument, and the
        /// reply is read as a FullMeeting.
        /// </summary>
        public Task<TryApiResult<FullMeeting>> DeleteMeetingFile(string fileId)
        {
            return _restAttemptService.TryDeleteAsync<object, FullMeeting>(new object(), ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Organization,
                    MeetingApiCommand.DeleteMeetingFile,
                    queryParams: new object[]
                    {
                        fileId
                    }));
        }
    }
}
