/*
 * Coordinates conversation line updates with server status receipts and the unread counter. Each
 * method updates the conversation line first and then notifies the server. ReadMessages refreshes
 * the unread count last, so the count is recomputed after the local read state has changed.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class MessagesLineService : IMessagesLineService
    {
        private readonly IMessageServerStatusService _messageServerStatusService;
        private readonly IConversationLineService _conversationLineService;
        private readonly IUnreadMessageService _unreadMessageService;

        public MessagesLineService(
            IMessageServerStatusService messageServerStatusService,
            IConversationLineService conversationLineService,
            IUnreadMessageService unreadMessageService
        )
        {
            _unreadMessageService = unreadMessageService;
            _messageServerStatusService = messageServerStatusService;
            _conversationLineService = conversationLineService;
        }

        /// <summary>
        /// Passes straight through, returning the conversation line service's task without awaiting
        /// it.
        /// </summary>
        public Task UpdateActiveLine(MessageEntity message)
        {
            return _conversationLineService.UpdateActiveLine(message);
        }

        /// <summary>
        /// messages is a single entity. Its Id goes to the delivered receipt, which is skipped when
        /// the Id is null or empty.
        /// </summary>
        public async Task UpdateDeliverLine(string conversationId, MessageEntity messages)
        {
            await _conversationLineService.UpdateDeliverLine(conversationId, messages).ConfigureAwait(false);
            await _messageServerStatusService.SendMessageDeliveredAsync(messages.Id).ConfigureAwait(false);
        }

        /// <summary>
        /// The read line and the server read receipt both complete before UpdateCount runs.
        /// </summary>
        public async Task ReadMessages(string conversationId, long messageIndex, string messageId)
        {
            await _conversationLineService.UpdateReadLine(conversationId, messageIndex).ConfigureAwait(false);
            await _messageServerStatusService.SendMessageReadAsync(conversationId, messageIndex, messageId).ConfigureAwait(false);
            await _unreadMessageService.UpdateCount();
        }
    }
}
