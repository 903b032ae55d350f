/*
 * Declares cached read access to conversations. Results come as ConversationEntity, as the
 * Conversation model, or as narrow views such as ShortGroupView, GroupSettingsView and
 * GroupNameView. Personal conversations are looked up by user id, either as an id string or as a
 * full entity.
 */
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationCacheService
    {
        /// <summary>
        /// Returns a long, the same type as the lastUpdated argument of the sync calls in
        /// IConversationApiService.
        /// </summary>
        Task<long> GetLastUpdateTime();

        Task<ConversationEntity> GetConversationEntity(string conversationId);

        Task<List<Conversation>> GetConversations();

        Task<List<Conversation>> GetActiveConversations();

        Task<Conversation> GetConversation(string conversationId);

        /// <summary>
        /// Overload of the parameterless GetConversations, limited to the given ids.
        /// </summary>
        Task<List<Conversation>> GetConversations(List<string> conversationIds);

        Task<string> GetPersonalConversationId(string userId);

        /// <summary>
        /// Returns the whole entity, where GetPersonalConversationId returns only the id.
        /// </summary>
        Task<ConversationEntity> GetCachedPersonalConversationByUserId(string userId);

        Task<List<ShortGroupView>> GetGroupsForEvents();

        Task<GroupSettingsView> GetGroupSettings(string conversationId);

        Task<List<GroupNameView>> GetGroupNamesByIds(List<string> groupIds);
    }
}
