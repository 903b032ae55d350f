/*
 * Declares message calls to the server, all asynchronous and wrapped in TryApiResult. Reading goes
 * by conversation id, a start index and a count, and writes address a single message by id. Status
 * updates and likes return data objects rather than a bare ResponseStatus.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Publications.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.API.Abstractions
{
    public interface IMessagingApiService
    {
        /// <summary>
        /// messagesHash may be left null; startMessageIndex is a long while count is an int.
        /// </summary>
        Task<TryApiResult<List<MessageDTO>>> GetMessages(string conversationId, long startMessageIndex, int count, string messagesHash = null);

        /// <summary>
        /// Takes a whole MessageEntity rather than ids, and is the only method here that accepts a
        /// CancellationToken.
        /// </summary>
        Task<TryApiResult<SendMessageResponse>> SendMessage(MessageEntity message, CancellationToken cancellationToken);

        Task<TryApiResult<ResponseStatus>> EditMessage(string text, string messageId);

        Task<TryApiResult<ResponseStatus>> DeleteMessage(string messageId);

        Task<TryApiResult<ConversationMessageStatusData>> UpdateMessageStatus(string messageId, MessageStatus status);

        /// <summary>
        /// Without paging arguments, the details come back as page 0 of 20.
        /// </summary>
        Task<TryApiResult<GetMessageDetailsResponse>> GetMessageDetails(string messageId, int page = 0, int size = 20);

        Task<TryApiResult<Likes>> SetLike(string messageId);
    }
}
