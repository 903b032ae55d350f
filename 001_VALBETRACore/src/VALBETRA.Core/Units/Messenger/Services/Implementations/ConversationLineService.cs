using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Moves a conversation's message lines (last, delivered, viewed, sent) and its unread count.
    /// </summary>
    internal class ConversationLineService : IConversationLineService
    {
        private readonly IDataContextService _dataContextService;

        public ConversationLineService(IDataContextService dataContextService)
        {
            _dataContextService = dataContextService;
        }

        /// <summary>
        /// A message from another member arrived: it is the last and delivered one, and unread until the read line passes it.
        /// </summary>
        public Task UpdateDeliverLine(string conversationId, MessageEntity messages)
        {
            return UpdateConversation(conversationId, conversation =>
            {
                conversation.LastMessageIndex = Math.Max(conversation.LastMessageIndex, messages.MessageIndex);
                conversation.LastDeliveredMessageIndex = Math.Max(conversation.LastDeliveredMessageIndex, messages.MessageIndex);
                conversation.UnreadCount = GetUnread(conversation);
            });
        }

        /// <summary>
        /// The user read the conversation up to <paramref name="messageIndex"/>.
        /// </summary>
        public Task UpdateReadLine(string conversationId, long messageIndex)
        {
            return UpdateConversation(conversationId, conversation =>
            {
                conversation.LastViewMessageIndex = Math.Max(conversation.LastViewMessageIndex, messageIndex);
                conversation.UnreadCount = GetUnread(conversation);
            });
        }

        /// <summary>
        /// The user's own message went out: everything before it counts as read.
        /// </summary>
        public Task UpdateActiveLine(MessageEntity message)
        {
            return UpdateConversation(message.ConversationId, conversation =>
            {
                conversation.LastMessageIndex = Math.Max(conversation.LastMessageIndex, message.MessageIndex);
                conversation.LastSendMessageIndex = Math.Max(conversation.LastSendMessageIndex, message.MessageIndex);
                conversation.LastViewMessageIndex = Math.Max(conversation.LastViewMessageIndex, message.MessageIndex);
                conversation.UnreadCount = GetUnread(conversation);
            });
        }

        private static int GetUnread(ConversationEntity conversation) =>
            (int)Math.Max(0, conversation.LastMessageIndex - Math.Max(conversation.LastViewMessageIndex, conversation.StartMessageIndex));

        private async Task UpdateConversation(string conversationId, Action<ConversationEntity> update)
        {
            using var context = _dataContextService.CreateContext();
            var conversation = await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
            if (conversation == null)
            {
                return;
            }

            update(conversation);
            await context.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
