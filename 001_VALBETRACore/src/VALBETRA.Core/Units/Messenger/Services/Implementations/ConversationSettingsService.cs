using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// A group's name, logo and admins, and what the own user may do with the group.
    /// </summary>
    public class ConversationSettingsService : IConversationSettingsService
    {
        private readonly IGroupSettingsApiService _groupSettingsApiService;
        private readonly IDataContextService _dataContextService;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IProfileService _profileService;

        public ConversationSettingsService(IGroupSettingsApiService groupSettingsApiService,
                                           IDataContextService dataContextService,
                                           IConversationCacheService conversationCacheService,
                                           IInternalNotificationHubService internalNotificationHubService,
                                           IProfileService profileService)
        {
            _groupSettingsApiService = groupSettingsApiService;
            _dataContextService = dataContextService;
            _conversationCacheService = conversationCacheService;
            _internalNotificationHubService = internalNotificationHubService;
            _profileService = profileService;
        }

        public async Task<bool> UpdateConversationSettings(string conversationId, string logoId, string name)
        {
            var settings = new UpdateConversationSettingsData(logoId, name, conversationId);
            var response = await _groupSettingsApiService.UpdateConversationSettings(settings);
            if (!response.OperationSucceeded)
            {
                return false;
            }

            await UpdateLocalConversationSettings(settings);
            _internalNotificationHubService.UpdateConversationSettings(settings);
            _internalNotificationHubService.OnConversations(new List<Conversation> { await _conversationCacheService.GetConversation(conversationId) });
            return true;
        }

        public Task UpdateLocalConversationSettings(UpdateConversationSettingsData updateConversationSettingsData)
        {
            return UpdateConversation(updateConversationSettingsData.ConversationId, conversation =>
            {
                conversation.Name = updateConversationSettingsData.Name;
                conversation.Logo = updateConversationSettingsData.LogoLink;
                if (!string.IsNullOrEmpty(updateConversationSettingsData.AdminUserId))
                {
                    conversation.AdminUserId = updateConversationSettingsData.AdminUserId;
                }
            });
        }

        public Task UpdateGroupAdmin(GroupAdminsChangedData adminsChangedData)
        {
            var ownId = _profileService.Profile?.Id;
            return UpdateConversation(adminsChangedData.GroupId, conversation =>
            {
                conversation.AdminUserId = adminsChangedData.MainAdmin?.UserId;
                conversation.IsAdmin = conversation.AdminUserId == ownId
                                       || (adminsChangedData.Admins?.Any(x => x.UserId == ownId) ?? false);
            });
        }

        public async Task<bool> CanDeleteGroup(string conversationId) => await IsOwnAdmin(conversationId);

        public async Task<bool> CanEditGroup(string conversationId) => await IsOwnAdmin(conversationId);

        /// <summary>
        /// A system or public group may be edited and deleted by its admins only.
        /// </summary>
        private async Task<bool> IsOwnAdmin(string conversationId)
        {
            var conversation = await _conversationCacheService.GetConversationEntity(conversationId);
            if (conversation == null)
            {
                return false;
            }

            return conversation.IsAdmin == true || (conversation.AdminUserId != null && conversation.AdminUserId == _profileService.Profile?.Id);
        }

        private async Task UpdateConversation(string conversationId, Action<ConversationEntity> update)
        {
            using var context = _dataContextService.CreateContext();
            var conversation = await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
            if (conversation == null)
            {
                return;
            }

            update(conversation);
            await context.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
