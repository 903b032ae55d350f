/*
 * Carries out message deletions, then tells the rest of the app through the internal notification
 * hub and pushes a fresh copy of the affected conversation from the conversation cache. A local
 * deletion removes the row through the serialized sync service. A server deletion calls the
 * messaging API first and, on success, keeps the row locally as a REMOVED placeholder.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class MessageOperationService : IMessageOperationService
    {
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IMessageLocalStatusService _messageLocalStatusService;
        private readonly IInternalNotificationHubService _internalNotificationHub;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IMessagingApiService _messagingApiService;

        public MessageOperationService(
            ISyncDataContextService syncDataContextService,
            IInternalNotificationHubService internalNotificationHub,
            IConversationCacheService conversationCacheService,
            IMessageLocalStatusService messageLocalStatusService,
            IMessagingApiService messagingApiService)
        {
            _syncDataContextService = syncDataContextService;
            _internalNotificationHub = internalNotificationHub;
            _messageLocalStatusService = messageLocalStatusService;
            _messagingApiService = messagingApiService;
            _conversationCacheService = conversationCacheService;
        }

        public async Task DeleteLocalMessage(string conversationId, string messageId)
        {
            // The sync service and the hub both take lists, so the single id is wrapped once and
            // the same list goes to both.
            var messageIds = new List<string>() { messageId };

            await _syncDataContextService.MessageEntitySyncService.Delete(messageIds);

            _internalNotificationHub.LocalMessagesDeleted(messageIds);
            var model = await _conversationCacheService.GetConversation(conversationId).ConfigureAwait(false);
            _internalNotificationHub.OnConversations(new[] { model });
        }

        public async Task<bool> DeleteMessage(string conversationId, string messageId)
        {
            // The server call comes first; if it fails, the method returns false and neither the
            // local database nor listeners are touched.
            var serviceResponse = await _messagingApiService.DeleteMessage(messageId);

            if (!serviceResponse.OperationSucceeded)
            {
                return false;
            }

            await _messageLocalStatusService.UpdateDeletedMessageStatus(new DeleteMessageData(conversationId, messageId));
            _internalNotificationHub.MessagesDeleted(new[] { messageId });

            // Fetched only after the local status update, and pushed after the MessagesDeleted
            // notification.
            var model = await _conversationCacheService.GetConversation(conversationId).ConfigureAwait(false);
            _internalNotificationHub.OnConversations(new[] { model });
            return true;
        }
    }
}
