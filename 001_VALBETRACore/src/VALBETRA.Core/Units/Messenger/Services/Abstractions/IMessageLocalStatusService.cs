/*
 * Applies message status changes locally: marking read up to an index, a status update from
 * ConversationMessageStatusData, failed messages in bulk, and deleted ones from DeleteMessageData.
 */
using VALBETRA.Core.Units.Messenger.DTO;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageLocalStatusService
    {
        Task LocalUpdateReadMessages(string conversationId, long messageIndex);

        Task UpdateMessageStatusAsync(ConversationMessageStatusData messageStatus);

        Task UpdateFailedMessages();

        Task UpdateDeletedMessageStatus(DeleteMessageData messageData);
    }
}
