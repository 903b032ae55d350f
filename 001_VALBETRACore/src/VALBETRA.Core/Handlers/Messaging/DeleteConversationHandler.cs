/*
 * Handles a socket event deleting a conversation. The payload is read for a conversation id, the
 * stored conversation entity with that id is deleted, and then listeners are told the id was
 * removed.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    class DeleteConversationHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<ConversationIdDTO>();
            // A missing payload or a missing id stops the handler before any delete.
            if (serverMessage?.ConversationId == null)
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<ISyncDataContextService>().ConversationEntitySyncService.Delete(new List<string>() { serverMessage.ConversationId });

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().ConversationsDeleted(new List<string>() { serverMessage.ConversationId });
        }
    }
}
