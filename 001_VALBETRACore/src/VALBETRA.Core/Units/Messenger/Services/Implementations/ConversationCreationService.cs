/*
 * Creates messenger conversations and stores them in the local database. A personal chat can be
 * created as a local-only record with a random GUID id, or registered with the server through the
 * conversation API. A custom group is created on the server first, and nothing is stored if that
 * call fails. Every new record is built by the private CreateConversation and written through the
 * conversation sync service's InsertOrUpdate, taking its index and update time from the server, or
 * -1 and 0 when it is local. When the server accepts a personal chat that already exists locally,
 * the notification hub is told of the id change and UpdateConversation moves the local messages
 * and conversation rows to the server id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class ConversationCreationService : IConversationCreationService
    {
        private readonly IDataContextService _dataContextService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IConversationApiService _conversationApiService;
        private readonly IProfileService _profileService;
        private readonly IInternalNotificationHubService _internalNotificationHub;
        private readonly IConversationCacheService _conversationCacheService;

        public ConversationCreationService(IDataContextService dataContextService,
            ISyncDataContextService syncDataContextService,
            IInternalNotificationHubService internalNotificationHub,
            IConversationCacheService conversationCacheService,
            IProfileService profileService,
            IConversationApiService conversationApiService)
        {
            _dataContextService = dataContextService;
            _syncDataContextService = syncDataContextService;
            _internalNotificationHub = internalNotificationHub;
            _conversationCacheService = conversationCacheService;
            _profileService = profileService;
            _conversationApiService = conversationApiService;
        }

        /// <summary>
        /// Returns the cached personal conversation with this user if there is one; otherwise it
        /// creates a local record and never contacts the server.
        /// </summary>
        public async Task<ConversationEntity> CreateLocalConversation(string userId)
        {
            var personalConversation = await _conversationCacheService.GetCachedPersonalConversationByUserId(userId);
            if (personalConversation != null)
            {
                return personalConversation;
            }
            
            // A local conversation gets a fresh GUID as its id; a later server registration in
            // GetOrCreatePersonalConversation replaces it through UpdateConversation.
            var conversationId = Guid.NewGuid().ToString();
            // Members are the interlocutor and the current profile, so MembersCount is 2. Index -1
            // and update time 0 are the values used for records the server has not assigned.
            return await CreateConversation(conversationId, true, ConversationType.PERSONAL, new List<string>()
            {
                userId, _profileService?.Profile?.Id
            }, -1, 0, interlocutorId: userId);
        }

        /// <summary>
        /// The caller's list is changed in place: the current profile id is appended, so a list of
        /// 3 ids becomes 4 and the stored MembersCount is 4.
        /// </summary>
        public async Task<TryResult<ConversationEntity>> CreateCustomGroup(string logoFileId, string name, List<string> userIds)
        {
            userIds.Add(_profileService?.Profile?.Id);
            
            var conversationSettings = new CreateConversationSettingsData
            {
                Type = ConversationType.CUSTOM,
                MemberIds = userIds,
                Logo = logoFileId,
                Name = name
            };

            var responseData = await _conversationApiService.CreateConversation(conversationSettings);
            // On API failure nothing is written locally and an unsuccessful result is returned.
            if (!responseData.OperationSucceeded)
            {
                return TryResult.Unsucceed<ConversationEntity>();
            }
            var conversationId = responseData.Result.ConversationId;
            
            // The group is stored as non-local under the server's id, index and update time, and
            // the group name is passed through.
            var conversation = await CreateConversation(conversationId, false, conversationSettings.Type, conversationSettings.MemberIds, responseData.Result.Index, responseData.Result.UpdateTime, name);
            
            // The hub gets the conversation as read back from the cache after the insert, not the
            // entity built above.
            _internalNotificationHub.OnConversations(new[] { await _conversationCacheService.GetConversation(conversationId) });
            return TryResult.Create(true, conversation);
        }

        /// <summary>
        /// Always tries the server first, even when a cached conversation exists. There are four
        /// outcomes. Server success with a cached chat moves it to the server id. Server success
        /// without one creates a non-local record. Failure with a cached chat returns it unchanged.
        /// Failure without one creates a local record with a GUID id, index -1 and update time 0.
        /// </summary>
        public async Task<ConversationEntity> GetOrCreatePersonalConversation(string userId)
        {
            ConditionService.CheckIfNotNull(userId);
            var existingConversation = await _conversationCacheService.GetCachedPersonalConversationByUserId(userId);
            
            // These defaults are kept only when the server call fails.
            int index = -1;
            long updateTime = 0;
            var conversationSettings = new CreateConversationSettingsData
            {
                Type = ConversationType.PERSONAL,
                MemberIds = new List<string>()
                {
                    userId, _profileService?.Profile?.Id
                }
            };

            string conversationId;
            bool isLocal;
            var responseData = await _conversationApiService.CreateConversation(conversationSettings);
            if (responseData.OperationSucceeded)
            {
                conversationId = responseData.Result.ConversationId;
                index = responseData.Result.Index;
                updateTime = responseData.Result.UpdateTime;

                isLocal = false;
                if (existingConversation != null)
                {
                    // Subscribers learn the old-to-new id mapping before the local rows are
                    // rewritten.
                    _internalNotificationHub.UpdateConversation(new UpdateConversation(existingConversation.ConversationId, conversationId));
                    return await UpdateConversation(existingConversation, conversationId, false, responseData.Result.InterlocutorId);
                }
            }
            else
            {
                if (existingConversation != null)
                {
                    return existingConversation;
                }
                
                conversationId = Guid.NewGuid().ToString();
                isLocal = true;
            }

            return await CreateConversation(conversationId, isLocal, conversationSettings.Type, conversationSettings.MemberIds, index, updateTime, interlocutorId: userId);
        }

        /// <summary>
        /// Uses two separate contexts and saves: messages are moved from the old id to the new one
        /// first, then the conversation rows. If the second save fails, the messages are already
        /// under the new id while the conversation row keeps the old one.
        /// </summary>
        public async Task<ConversationEntity> UpdateConversation(ConversationEntity existingConversation, string conversationId, bool isLocal, string interlocutorId)
        {
            using (var context = _dataContextService.CreateContext())
            {
                var messages = context.Messages.Where(x =>
                    x.ConversationId == existingConversation.ConversationId);
                foreach (var message in messages)
                {
                    message.ConversationId = conversationId;
                }
                
                await context.SaveChangesAsync().ConfigureAwait(false);
            }

            using (var context = _dataContextService.CreateContext())
            {
                var conversations = context.Conversations.Where(x =>
                    x.ConversationId == existingConversation.ConversationId);
                
                foreach (var conversation in conversations)
                {
                    conversation.ConversationId = conversationId;
                    conversation.IsLocal = isLocal;
                    conversation.InterlocutorId = interlocutorId;
                }
                
                await context.SaveChangesAsync().ConfigureAwait(false);
            }

            // The passed instance is changed and returned, so callers holding it see the new id
            // and local flag without a reload.
            existingConversation.ConversationId = conversationId;
            existingConversation.IsLocal = isLocal;
            return existingConversation;
        }
        
        /// <summary>
        /// Builds a new entity with every message index at -1 and no unread messages. The current
        /// profile is set as admin with IsAdmin true for both personal and custom types.
        /// </summary>
        private async Task<ConversationEntity> CreateConversation(string conversationId, bool isLocal, ConversationType type, List<string> userIds, int index, long updateTime, string name = null, string interlocutorId = null)
        {
            ConditionService.CheckIfNotNull(userIds);

            var conversation = new ConversationEntity
            {
                ConversationId = conversationId,
                Type = type,
                LastDeliveredMessageIndex = -1,
                LastMessageIndex = -1,
                LastSendMessageIndex = -1,
                LastViewMessageIndex = -1,
                StartMessageIndex = -1,
                MembersCount = userIds.Count,
                UnreadCount = 0,
                IsLocal = isLocal,
                Notification = true,
                Name = name,
                AdminUserId = _profileService.Profile?.Id,
                IsAdmin = true,
                Index = index,
                UpdateTime = updateTime,
                InterlocutorId = interlocutorId,
                Active = true
            };

            // withoutUpdateTime is false, so if a row with this id already exists, its UpdateTime
            // is overwritten along with the other copied fields.
            await _syncDataContextService.ConversationEntitySyncService.InsertOrUpdate(new List<ConversationEntity>() {conversation}, false);

            return conversation;
        }
    }
}
