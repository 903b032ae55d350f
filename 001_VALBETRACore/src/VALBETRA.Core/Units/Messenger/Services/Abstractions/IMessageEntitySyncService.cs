/*
 * Writes message entities. Insert-or-update works on one item or many and returns the stored
 * items, and Delete has two overloads.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageEntitySyncService
    {
        Task Delete(List<string> messageIds);

        Task<List<MessageEntity>> InsertOrUpdate(List<MessageEntity> newItems);

        Task<MessageEntity> InsertOrUpdate(MessageEntity newItem);

        /// <summary>
        /// This overload's string is a conversation id, while the list overload takes message ids.
        /// </summary>
        Task Delete(string conversationId);
    }
}
