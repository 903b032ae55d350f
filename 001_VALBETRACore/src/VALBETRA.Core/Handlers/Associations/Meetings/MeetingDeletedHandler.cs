/*
 * Handles a meeting-deleted socket message by reading the payload as MeetingUpdatedSocketData and
 * passing its MeetingId to the internal notification hub. The work is synchronous, so a completed
 * task is returned.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Associations.Meetings
{
    public class MeetingDeletedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            // The cast requires Data to be a JToken; any other type throws InvalidCastException.
            var response = ((JToken)messageData.Data).ToObject<MeetingUpdatedSocketData>();

            if (response == null)
            {
                return Task.FromResult(false);
            }

            Mvx.IoCProvider
                .Resolve<IInternalNotificationHubService>()
                .MeetingDeleted(response.MeetingId);

            return Task.FromResult(false);
        }
    }
}
