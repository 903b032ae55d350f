/*
 * Writes conversation entities: deletion by a list of ids and insert-or-update for a list of
 * entities.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationEntitySyncService
    {
        Task Delete(List<string> conversationIds);

        /// <summary>
        /// withoutUpdateTime stays false unless a caller passes true.
        /// </summary>
        Task InsertOrUpdate(List<ConversationEntity> newItems, bool withoutUpdateTime = false);
    }
}
