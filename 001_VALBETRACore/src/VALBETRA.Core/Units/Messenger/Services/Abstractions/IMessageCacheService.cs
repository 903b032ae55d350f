/*
 * Reads MessageEntity items for a conversation: all of them, a limited batch keyed by a long
 * serverReceiveTime, the unread ones after a last viewed index, or one message by id.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageCacheService
    {
        Task<List<MessageEntity>> GetAllUnreadMessages(string conversationId, long lastViewedIndex);

        Task<List<MessageEntity>> GetMessages(string conversationId);

        /// <summary>
        /// limit is 20 unless the caller gives another value.
        /// </summary>
        Task<List<MessageEntity>> GetMessages(string conversationId,
                                              long serverReceiveTime,
                                              int limit = 20);

        Task<MessageEntity> GetMessage(string messageId);
    }
}
