/*
 * Handles a socket event deleting a message. The stored message status is marked deleted, and the
 * affected conversation is reloaded from the cache and pushed to conversation listeners. Message
 * listeners are told which message id went away only when that conversation is the one currently
 * open.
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
    class DeleteMessageHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<DeleteMessageData>();
            
            // A null payload or an empty conversation id ends the handler with no changes.
            if (string.IsNullOrEmpty(serverMessage?.ConversationId))
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<IMessageLocalStatusService>().UpdateDeletedMessageStatus(serverMessage).ConfigureAwait(false);

            var conversationForDelete = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetConversation(serverMessage.ConversationId).ConfigureAwait(false);

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().OnConversations(new Units.Messenger.Models.Conversation[] { conversationForDelete });

            // Other conversations stop here, because their list entry was already refreshed above.
            if (Mvx.IoCProvider.Resolve<IOpenedConversationService>().ConversationId != serverMessage.ConversationId) 
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().MessagesDeleted(new string[] { serverMessage.MessageId });
        }
    }
}
