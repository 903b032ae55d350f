/*
 * Handles a socket event editing a message. The cached message is fetched by id, its payload and
 * edit time are overwritten with the server values, and it is saved. The conversation is then
 * reloaded and sent to conversation listeners, and the edited message is sent to message listeners
 * only while its conversation is open.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    public class MessageEditedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<MessageEditedData>();
            var messageObject = await Mvx.IoCProvider.Resolve<IMessageCacheService>().GetMessage(serverMessage.MessageId);
            // A message that is not in the local cache is not created here, so the edit is
            // dropped.
            if (messageObject == null)
            {
                return;
            }

            messageObject.Payload = serverMessage.Payload;
            messageObject.EditTime = serverMessage.EditTime;
            await Mvx.IoCProvider.Resolve<ISyncDataContextService>().MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);
            var conversationForUpdate = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetConversation(serverMessage.ConversationId).ConfigureAwait(false);
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().OnConversations(new Units.Messenger.Models.Conversation[] { conversationForUpdate });

            // Conversation previews are refreshed for every conversation, but only the open one
            // receives the message itself.
            if (Mvx.IoCProvider.Resolve<IOpenedConversationService>().ConversationId != serverMessage.ConversationId)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().MessagesReceived(new MessageEntity[] { messageObject });
        }
    }
}
