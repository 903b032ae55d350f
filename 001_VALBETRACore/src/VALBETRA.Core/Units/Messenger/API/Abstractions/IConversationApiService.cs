/*
 * Declares the server calls for conversations. Every method is asynchronous and wraps its result
 * in TryApiResult, which the caller checks before reading the value. The two sync calls page by
 * page and size from a long lastUpdated value. The delete and clear calls return only a
 * ResponseStatus and carry no conversation data.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.API.Abstractions
{
    public interface IConversationApiService
    {
        Task<TryApiResult<GetConversationResponseData>> GetConversations(string conversationId);

        Task<TryApiResult<ConversationPageableResponse>> SyncConversations(long lastUpdated, int page, int size);

        /// <summary>
        /// Takes the same inputs as SyncConversations plus messagesPageCount, and returns the same
        /// ConversationPageableResponse type.
        /// </summary>
        Task<TryApiResult<ConversationPageableResponse>> SyncConversationsWithMessages(long lastUpdated, int page, int size, int messagesPageCount);

        /// <summary>
        /// Unlike the sync calls, this takes one ConversationDifferenceData object and returns a
        /// plain list with no paging wrapper.
        /// </summary>
        Task<TryApiResult<List<GetConversationResponseData>>> GetConversationsDifference(ConversationDifferenceData conversationDifferenceData);

        Task<TryApiResult<GetConversationResponseData>> CreateConversation(CreateConversationSettingsData conversationSettings);

        Task<TryApiResult<ResponseStatus>> DeleteConversation(string conversationId);

        Task<TryApiResult<ResponseStatus>> ClearConversation(string conversationId);
    }
}
