using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Adds and removes a group's members on the server and keeps the group's member count and the own membership locally.
    /// </summary>
    public class ConversationMembersOperationService : IConversationMembersOperationService
    {
        private readonly IGroupMembersApiService _groupMembersApiService;
        private readonly IDataContextService _dataContextService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public ConversationMembersOperationService(IGroupMembersApiService groupMembersApiService,
                                                   IDataContextService dataContextService,
                                                   IInternalNotificationHubService internalNotificationHubService)
        {
            _groupMembersApiService = groupMembersApiService;
            _dataContextService = dataContextService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task<bool> AddConversationMember(List<string> userIds, string conversationId)
        {
            var response = await _groupMembersApiService.AddConversationMembers(conversationId, userIds);
            if (!response.OperationSucceeded)
            {
                return false;
            }

            await ChangeMembersCount(conversationId, count => count + userIds.Count);
            return true;
        }

        public async Task<bool> DeleteConversationMember(List<string> userIds, string conversationId)
        {
            var response = await _groupMembersApiService.DeleteConversationMembers(conversationId, userIds);
            if (!response.OperationSucceeded)
            {
                return false;
            }

            await ChangeMembersCount(conversationId, count => Math.Max(0, count - userIds.Count));
            return true;
        }

        public async Task UpdateMembersCount(string conversationId, int membersCount)
        {
            await UpdateConversation(conversationId, x => x.MembersCount = membersCount);
        }

        public async Task UpdateOwnActiveInConversation(string conversationId, bool active)
        {
            await UpdateConversation(conversationId, x => x.Active = active);
        }

        private async Task ChangeMembersCount(string conversationId, Func<int, int> change)
        {
            var conversation = await UpdateConversation(conversationId, x => x.MembersCount = change(x.MembersCount));
            if (conversation == null)
            {
                return;
            }

            _internalNotificationHubService.GroupMembersChanged(new ConversationMembersChanged
            {
                ConversationId = conversationId,
                MembersCount = conversation.MembersCount
            });
        }

        private async Task<ConversationEntity> UpdateConversation(string conversationId, Action<ConversationEntity> update)
        {
            using var context = _dataContextService.CreateContext();
            var conversation = await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
            if (conversation == null)
            {
                return null;
            }

            update(conversation);
            await context.SaveChangesAsync().ConfigureAwait(false);
            return conversation;
        }
    }
}
