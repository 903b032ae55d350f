/*
 * Handles a socket event announcing a new conversation. The payload is read as a conversation, and
 * for a personal one the interlocutor's profile is fetched first. Messages are then synced, the
 * conversation is merged with any local copy and stored, and the stored copy is read back from the
 * cache and sent to listeners. A failed profile fetch or message sync stops the handler, so
 * nothing is saved or announced.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Mappers;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    class CreateConversationHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var conversation = ((JToken)messageData.Data).ToObject<GetConversationResponseData>();
            if (conversation == null)
            {
                return;
            }

            if (conversation.Type == Units.Messenger.Enums.ConversationType.PERSONAL)
            {
                // A personal conversation needs the other user's profile, and if fetching it fails
                // the conversation is dropped.
                var loadProfileResult = await Mvx.IoCProvider.Resolve<IUserFetchService>().FetchProfilesAsync(new List<string> { conversation.InterlocutorId });
                if (!loadProfileResult.OperationSucceeded) 
                {
                    return;
                }
            }

            // The fourth argument is the last viewed index when no newer message exists, otherwise
            // 100 below the last index. For example, last 250 and viewed 120 give 150, while last
            // 80 and viewed 90 give 90.
            var syncMessagesResult = await Mvx.IoCProvider.Resolve<IConversationSyncService>().SyncMessages(conversation.ConversationId, conversation.LastMessageIndex, conversation.StartMessageIndex,
                conversation.LastMessageIndex <= conversation.LastViewMessageIndex ? conversation.LastViewMessageIndex : conversation.LastMessageIndex - 100);

            if (!syncMessagesResult) 
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<IMergePersonalConversationsService>().TryMergeLocalConversation(conversation);

            await Mvx.IoCProvider.Resolve<ISyncDataContextService>().ConversationEntitySyncService
                .InsertOrUpdate(new List<Units.Messenger.Entities.ConversationEntity>() { conversation.ToEntity() }, true);

            // This is read after the insert, so listeners get the conversation as it now stands in
            // the cache.
            var conversationForUpdate = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetConversation(conversation.ConversationId);

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().OnConversations(new List<Units.Messenger.Models.Conversation>() { conversationForUpdate });
        }
    }
}
