/*
 * Wraps three participant state changes on the meeting API: going offline, being marked notified
 * and deleting the voting list. Each method calls the matching API method. On failure it returns
 * an unsuccessful TryResult that carries none of the API result's error detail. On success it
 * announces the returned participant through the notification hub before returning it, so hub
 * listeners and the caller receive the same object.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Implementations.Meeting
{
    public class MeetingProgressOperationService : IMeetingProgressOperationService
    {
        private readonly IMeetingApiService _meetingApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public MeetingProgressOperationService(
            IMeetingApiService meetingApiService,
            IInternalNotificationHubService internalNotificationHubService)
        {
            _meetingApiService = meetingApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        /// <summary>
        /// The participant given to ParticipantUpdated comes straight from the API result; this
        /// class keeps no copy of it.
        /// </summary>
        public async Task<TryResult<MeetingParticipant>> ChangeOffline(string participantId)
        {
            var result = await _meetingApiService.ChangeOffline(participantId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Unsucceed<MeetingParticipant>();
            }
            
            _internalNotificationHubService.ParticipantUpdated(result.Result);

            return TryResult.Create(true, result.Result);
        }
        
        public async Task<TryResult<MeetingParticipant>> ChangeNotified(string participantId)
        {
            var result = await _meetingApiService.ChangeNotified(participantId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Unsucceed<MeetingParticipant>();
            }
            
            _internalNotificationHubService.ParticipantUpdated(result.Result);

            return TryResult.Create(true, result.Result);
        }

        /// <summary>
        /// Deleting the voting list still yields a participant, and that participant is what gets
        /// broadcast and returned.
        /// </summary>
        public async Task<TryResult<MeetingParticipant>> DeleteVotingList(string participantId)
        {
            var result = await _meetingApiService.DeleteVotingList(participantId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Unsucceed<MeetingParticipant>();
            }
            
            _internalNotificationHubService.ParticipantUpdated(result.Result);

            return TryResult.Create(true, result.Result);
        }
    }
}
