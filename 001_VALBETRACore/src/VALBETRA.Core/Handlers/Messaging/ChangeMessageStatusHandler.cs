/*
 * Handles a socket event that changes a message's status. The payload is read as status data and
 * the stored status is updated first; only after that await does the hub's ConversationLineChanged
 * receive the same data.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    class ChangeMessageStatusHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var messageStatus = ((JToken)messageData.Data).ToObject<ConversationMessageStatusData>();
            // A null payload ends the handler with nothing written or notified.
            if (messageStatus == null) 
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<IMessageLocalStatusService>().UpdateMessageStatusAsync(messageStatus).ConfigureAwait(false);
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().ConversationLineChanged(messageStatus);
        }
    }
}
