/*
 * Replaces the stored meeting list with the unsigned meetings fetched from the API, then signals
 * MeetingSynced on the notification hub. When the fetch fails, SyncMeetings returns false and
 * leaves both the stored list and the listeners untouched.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;

namespace VALBETRA.Core.Units.Associations.Implementations.Meeting
{
    public class MeetingSyncService : IMeetingSyncService
    {
        private readonly IMeetingApiService _meetingApiService;
        private readonly IMeetingStorageService _meetingStorageService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public MeetingSyncService(
            IMeetingApiService meetingApiService,
            IMeetingStorageService meetingStorageService,
            IInternalNotificationHubService internalNotificationHubService)
        {
            _meetingApiService = meetingApiService;
            _meetingStorageService = meetingStorageService;
            _internalNotificationHubService = internalNotificationHubService;
        }
        
        public async Task<bool> SyncMeetings()
        {
            // ConfigureAwait(false) lets the rest of the method, including the storage write and
            // the MeetingSynced signal, continue on a thread-pool thread instead of the caller's
            // context.
            var result = await _meetingApiService.GetUnsignedMeetings()
                .ConfigureAwait(false);

            if (!result.OperationSucceeded)
            {
                return false;
            }
            
            _meetingStorageService.Meetings = result.Result;
            _internalNotificationHubService.MeetingSynced();

            return true;
        }
    }
}
