/*
 * Deletes a conversation on the server first and, only when that call succeeds, removes the
 * conversation and its messages from local storage, refreshes the unread count and tells in-app
 * listeners. A failed server call returns false and leaves every local step unrun.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class DeleteConversationService : IDeleteConversationService
    {
        private readonly IConversationApiService _conversationApiService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IUnreadMessageService _unreadMessageService;
        
        public DeleteConversationService(
            ISyncDataContextService syncDataContextService,
            IInternalNotificationHubService internalNotificationHubService,
            IUnreadMessageService unreadMessageService,
            IConversationApiService conversationApiService)
        {
            _syncDataContextService = syncDataContextService;
            _internalNotificationHubService = internalNotificationHubService;
            _unreadMessageService = unreadMessageService;
            _conversationApiService = conversationApiService;
        }
        
        public async Task<bool> DeleteConversation(string conversationId)
        {
            var response = await _conversationApiService.DeleteConversation(conversationId);
            // Bailing out here keeps local data as it was whenever the server did not confirm the
            // deletion.
            if (!response.OperationSucceeded)
            {
                return false;
            }

            // The conversation row is removed through a one-item id list, while its messages are
            // removed by the conversation id in the next line.
            await _syncDataContextService.ConversationEntitySyncService.Delete(new List<string>() { conversationId });
            await _syncDataContextService.MessageEntitySyncService.Delete(conversationId);
            
            // This runs after both deletes, so the recount happens once the conversation's
            // messages are already gone.
            await _unreadMessageService.UpdateCount();
            
            // The notification is sent last and is not awaited, after all local state has been
            // changed.
            _internalNotificationHubService.ConversationsDeleted(new List<string> { conversationId });

            // True means the server delete and the local cleanup all completed.
            return true;
        }
    }
}
