/*
 * Declares how conversations are created: a custom group from a logo file id, a name and user ids,
 * a personal conversation per user, and a local one. UpdateConversation takes an existing entity
 * with an id, a local flag and an interlocutor id, and returns the resulting entity.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationCreationService
    {
        /// <summary>
        /// The only method here wrapped in TryResult; the others return ConversationEntity
        /// directly.
        /// </summary>
        Task<TryResult<ConversationEntity>> CreateCustomGroup(string logoFileId, string name, List<string> userIds);

        Task<ConversationEntity> GetOrCreatePersonalConversation(string userId);

        Task<ConversationEntity> CreateLocalConversation(string userId);

        Task<ConversationEntity> UpdateConversation(ConversationEntity existingConversation,
                                                    string conversationId,
                                                    bool isLocal,
                                                    string interlocutorId);
    }
}
