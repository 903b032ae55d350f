/*
 * Loads a conversation from the server into local storage. Both methods ask the conversation API
 * for it and, for a personal chat, fetch the interlocutor's profile. They then sync the recent
 * message window and let the merge service reconcile any local personal conversation. Finally they
 * upsert the mapped entity while keeping any stored UpdateTime. A failed step returns false before
 * the conversation entity is upserted. FetchConversation skips the server when the cache already
 * holds the id, while FetchConversationFromServer always queries and afterwards notifies the hub
 * and recounts unread messages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Mappers;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class ConversationFetchService : IConversationFetchService
    {
        private readonly IConversationApiService _conversationApiService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IMergePersonalConversationsService _mergePersonalConversationsService;
        private readonly IConversationSyncService _conversationSyncService;
        private readonly IUserFetchService _userFetchService;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IUnreadMessageService _unreadMessageService;
        
        public ConversationFetchService(ISyncDataContextService syncDataContextService,
            IMergePersonalConversationsService mergePersonalConversationsService,
            IConversationSyncService conversationSyncService,
            IUserFetchService userFetchService,
            IConversationApiService conversationApiService,
            IConversationCacheService conversationCacheService,
            IInternalNotificationHubService internalNotificationHubService,
            IUnreadMessageService unreadMessageService)
        {
            _syncDataContextService = syncDataContextService;
            _mergePersonalConversationsService = mergePersonalConversationsService;
            _conversationSyncService = conversationSyncService;
            _userFetchService = userFetchService;
            _conversationApiService = conversationApiService;
            _conversationCacheService = conversationCacheService;
            _internalNotificationHubService = internalNotificationHubService;
            _unreadMessageService = unreadMessageService;
        }

        public async Task<bool> FetchConversation(string conversationId)
        {
            var conversation = await _conversationCacheService.GetConversationEntity(conversationId);

            // The cache hit counts only when the returned entity's id equals the requested one;
            // then no network call is made.
            if (conversation != null && conversation.ConversationId == conversationId)
            {
                return true;
            }

            var operationResult = await _conversationApiService.GetConversations(conversationId);
            
            if (!operationResult.OperationSucceeded)
            {
                return false;
            }

            // A successful call for a conversation the server reports as missing also returns
            // false, and nothing is stored.
            if (!operationResult.Result.Exist)
            {
                return false;
            }
            
            // For a personal chat, failing to fetch the interlocutor's profile aborts before any
            // messages are synced.
            if (operationResult.Result.Type == ConversationType.PERSONAL)
            {
                var fetchUser = await _userFetchService.FetchProfilesAsync(new List<string>{operationResult.Result.InterlocutorId});

                if (!fetchUser.OperationSucceeded)
                {
                    return false;
                }
            }

            // With no unread messages the sync starts at the last viewed index. Otherwise it
            // starts 100 before the last message, whatever the view index is. For example, last
            // 250 and viewed 180 gives 150, while last 120 and viewed 120 gives 120. A last index
            // below 100 gives a negative start, such as 40 giving -60, which is passed as is.
            var startViewIndex = operationResult.Result.LastMessageIndex <= operationResult.Result.LastViewMessageIndex 
                ? operationResult.Result.LastViewMessageIndex 
                : operationResult.Result.LastMessageIndex - 100;
            // A failed sync returns false, so the conversation row is not written even though the
            // profile may already have been fetched.
            var syncStatus = await _conversationSyncService.SyncMessages(conversationId, operationResult.Result.LastMessageIndex, operationResult.Result.StartMessageIndex, startViewIndex);
            
            if (!syncStatus)
            {
                return false;
            }
            
            // The merge runs before the upsert and works from the raw server result rather than
            // the mapped entity.
            await _mergePersonalConversationsService.TryMergeLocalConversation(operationResult.Result);
            var conversationEntity = ConversationMapper.ToEntity(operationResult.Result);
            // withoutUpdateTime is true, so an existing row keeps its stored UpdateTime while its
            // other fields take the server values.
            await _syncDataContextService.ConversationEntitySyncService.InsertOrUpdate(new List<ConversationEntity> {conversationEntity}, true);

            return true;
        }
        
        /// <summary>
        /// Same steps as FetchConversation, but it has no cache shortcut and notifies listeners
        /// after storing.
        /// </summary>
        public async Task<bool> FetchConversationFromServer(string conversationId)
        {
            var operationResult = await _conversationApiService.GetConversations(conversationId);
            
            if (!operationResult.OperationSucceeded)
            {
                return false;
            }

            if (!operationResult.Result.Exist)
            {
                return false;
            }
            
            if (operationResult.Result.Type == ConversationType.PERSONAL)
            {
                var fetchUser = await _userFetchService.FetchProfilesAsync(new List<string>{operationResult.Result.InterlocutorId});

                if (!fetchUser.OperationSucceeded)
                {
                    return false;
                }
            }

            var startViewIndex = operationResult.Result.LastMessageIndex <= operationResult.Result.LastViewMessageIndex 
                ? operationResult.Result.LastViewMessageIndex 
                : operationResult.Result.LastMessageIndex - 100;
            var syncStatus = await _conversationSyncService.SyncMessages(conversationId, operationResult.Result.LastMessageIndex, operationResult.Result.StartMessageIndex, startViewIndex);
            
            if (!syncStatus)
            {
                return false;
            }
            
            await _mergePersonalConversationsService.TryMergeLocalConversation(operationResult.Result);
            var conversationEntity = ConversationMapper.ToEntity(operationResult.Result);
            await _syncDataContextService.ConversationEntitySyncService.InsertOrUpdate(new List<ConversationEntity> {conversationEntity}, true);
            // The hub receives the entity as read back from the cache after the upsert.
            var newConversation = await _conversationCacheService.GetConversation(conversationId).ConfigureAwait(false);

            _internalNotificationHubService.OnConversations(new[] { newConversation });
            // The unread count is refreshed only after the hub has been notified, and only on
            // success.
            await _unreadMessageService.UpdateCount();
            return true;
        }
    }
}
