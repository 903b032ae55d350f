using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Clears a conversation's history on the server, then its local messages and unread count.
    /// </summary>
    public class ConversationClearService : IConversationClearService
    {
        private readonly IConversationApiService _conversationApiService;
        private readonly IDataContextService _dataContextService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IUnreadMessageService _unreadMessageService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public ConversationClearService(IConversationApiService conversationApiService,
                                        IDataContextService dataContextService,
                                        ISyncDataContextService syncDataContextService,
                                        IConversationCacheService conversationCacheService,
                                        IUnreadMessageService unreadMessageService,
                                        IInternalNotificationHubService internalNotificationHubService)
        {
            _conversationApiService = conversationApiService;
            _dataContextService = dataContextService;
            _syncDataContextService = syncDataContextService;
            _conversationCacheService = conversationCacheService;
            _unreadMessageService = unreadMessageService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task<bool> ClearConversation(string conversationId)
        {
            var response = await _conversationApiService.ClearConversation(conversationId);
            if (!response.OperationSucceeded)
            {
                return false;
            }

            await _syncDataContextService.MessageEntitySyncService.Delete(conversationId);

            using (var context = _dataContextService.CreateContext())
            {
                var conversation = await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
                if (conversation != null)
                {
                    conversation.StartMessageIndex = conversation.LastMessageIndex;
                    conversation.LastViewMessageIndex = conversation.LastMessageIndex;
                    conversation.UnreadCount = 0;
                    await context.SaveChangesAsync().ConfigureAwait(false);
                }
            }

            await _unreadMessageService.UpdateCount();
            _internalNotificationHubService.ConversationClear(conversationId);
            _internalNotificationHubService.OnConversations(new List<Conversation> { await _conversationCacheService.GetConversation(conversationId) });

            return true;
        }
    }
}
