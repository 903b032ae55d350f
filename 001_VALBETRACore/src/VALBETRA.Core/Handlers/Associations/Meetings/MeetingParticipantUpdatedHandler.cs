/*
 * Handles a participant-updated socket message. Without a meeting id nothing happens. Without a
 * participant id the hub is asked to reload the meeting's whole participant list. Otherwise the
 * participant is fetched from the meeting API and passed to the hub.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Associations.Meetings
{
    public class MeetingParticipantUpdatedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var response = ((JToken)messageData.Data).ToObject<MeetingUpdatedSocketData>();

            if (response?.MeetingId == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(response.ParticipantId))
            {
                Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().UpdateParticipantsList(response.MeetingId);
                return;
            }

            var apiResult = await Mvx.IoCProvider.Resolve<IMeetingApiService>().GetMeetingParticipant(response.ParticipantId);

            // A failed fetch ends the handler without telling the hub and without a retry.
            if (!apiResult.OperationSucceeded)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().ParticipantUpdated(apiResult.Result);
        }
    }
}
