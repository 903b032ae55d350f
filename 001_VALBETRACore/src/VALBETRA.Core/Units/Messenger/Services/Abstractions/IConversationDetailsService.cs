/*
 * Loads conversation details by conversation id or by user id, each as a ConversationEntity, and
 * builds ConversationProfile items for a list of user ids.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationDetailsService
    {
        Task<ConversationEntity> GetConversationDetails(string conversationId);

        Task<ConversationEntity> GetConversationDetailsByUserId(string userId);

        /// <summary>
        /// One call covers many users and returns a list, rather than a lookup per user.
        /// </summary>
        Task<List<ConversationProfile>> GetConversationProfiles(List<string> userIds);
    }
}
