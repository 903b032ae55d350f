/*
 * Retrieves MessageEntity lists for a conversation by long indexes or times; the paging forms
 * default count to 20.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessagePullService
    {
        /// <summary>
        /// Takes both the last message index and the last viewed index, where
        /// IMessageCacheService.GetAllUnreadMessages needs only the latter.
        /// </summary>
        Task<List<MessageEntity>> GetAllUnreadMessages(string conversationId, long lastMessageIndex,
                                                       long lastViewedIndex);

        /// <summary>
        /// Takes serverReceiveTime and lastMessageIndex together; count is 20 unless given.
        /// </summary>
        Task<List<MessageEntity>> GetOrPullMessages(string conversationId, long serverReceiveTime,
                                                    long lastMessageIndex, int count = 20);

        /// <summary>
        /// Takes the same messagesHash argument as IMessagingApiService.GetMessages, where it may
        /// be null.
        /// </summary>
        Task<List<MessageEntity>> PullMessages(string conversationId, long pullIndex,
                                               string messagesHash, int count = 20);
    }
}
