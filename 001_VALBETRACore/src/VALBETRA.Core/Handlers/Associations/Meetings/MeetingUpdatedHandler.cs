/*
 * Handles a meeting-updated socket message by fetching the meeting by its id, resyncing the local
 * meetings and then publishing the fetched meeting through the internal notification hub.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Associations.Meetings
{
    public class MeetingUpdatedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var response = ((JToken)messageData.Data).ToObject<MeetingUpdatedSocketData>();

            if (response == null)
            {
                return;
            }

            var operationResult = await Mvx.IoCProvider.Resolve<IMeetingApiService>().GetMeeting(response.MeetingId);

            // A failed fetch skips both the sync and the notification.
            if (!operationResult.OperationSucceeded)
            {
                return;
            }

            // The sync is awaited first, so the hub hears of the update only after the sync task
            // completes.
            await Mvx.IoCProvider.Resolve<IMeetingSyncService>().SyncMeetings();

            Mvx.IoCProvider
                .Resolve<IInternalNotificationHubService>()
                .MeetingUpdated(operationResult.Result);
        }
    }
}
