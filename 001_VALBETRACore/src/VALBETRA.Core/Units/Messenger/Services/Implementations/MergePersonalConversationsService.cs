using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class MergePersonalConversationsService : IMergePersonalConversationsService
    {
        private readonly IDataContextService _dataContextService;
        private readonly IConversationCreationService _conversationCreationService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        
        public MergePersonalConversationsService(
            IDataContextService dataContextService, 
            IConversationCreationService conversationCreationService, 
            IInternalNotificationHubService internalNotificationHubService)
        {
            _dataContextService = dataContextService;
            _conversationCreationService = conversationCreationService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        /// <summary>
        /// Personal Servier conversations should contain two keys ids instead one conversation id.
        /// Such conversations are clones of local personal conversations from another member.
        /// We replace local key to have ability to set mathematically precise date.
        /// </summary>
        public async Task TryMergeLocalConversations(
            List<DTO.GetConversationResponseData> personalConversations)
        {
            // Items are awaited one at a time. Each call reloads the local conversations itself,
            // so there is one database read per item. A null list throws here.
            foreach (var personalConversation in personalConversations)
            {
                await TryMergeLocalConversation(personalConversation);
            }
        }

        /// <summary>
        /// Personal Servier conversations should contain two keys instead one conversation id.
        /// Such conversation is a clone of local personal conversation from another member.
        /// We replace local key by the new one to have an ability
        /// to set mathematically precise time for both of conversation members.
        /// </summary>
        /// <param name="personalConversation">A server instance of personal conversation.</param>
        public async Task TryMergeLocalConversation(
            DTO.GetConversationResponseData personalConversation)
        {
            // A null item, a non-personal type, no local conversations or a missing interlocutor
            // all end silently, with no update and no notification.
            if (personalConversation == null)
            {
                return;
            }
            if (personalConversation.Type != ConversationType.PERSONAL)
            {
                return;
            }

            List<ConversationEntity> localConversations = await GetLocalConversations();
            if (localConversations.Count == 0)
            {
                return;
            }
            
            var newConversationMemberId = personalConversation.InterlocutorId;
            if (newConversationMemberId == null)
            {
                return;
            }
            
            // Only the first local conversation with this interlocutor is merged. Any others with
            // the same interlocutor stay unchanged.
            ConversationEntity oldConversation = localConversations
                .FirstOrDefault(x => x.InterlocutorId == newConversationMemberId);
            // Captured before UpdateConversation, which is given the entity and the new id, so the
            // notification can still report the id being replaced.
            string oldConversationId = oldConversation?.ConversationId;
            
            if (oldConversation == null)
            {
                return;
            }
            await _conversationCreationService.UpdateConversation(oldConversation, personalConversation.ConversationId,
                false, newConversationMemberId);
            
            UpdateConversation notificationData =
                new UpdateConversation(oldConversationId, personalConversation.ConversationId);
            // Sent only after the local update has completed, mapping the old local id to the
            // server conversation id.
            _internalNotificationHubService.UpdateConversation(notificationData);
        }

        /// <summary>
        /// The context is disposed when this returns, so the entities outlive the context that
        /// loaded them.
        /// </summary>
        private async Task<List<ConversationEntity>> GetLocalConversations()
        {
            using DatabaseContext context = _dataContextService.CreateContext();
            return await context.Conversations
                .Where(x => x.IsLocal)
                .ToListAsync()
                .ConfigureAwait(false);
        }
    }
}
