/*
 * Public set of line updates; UpdateDeliverLine and UpdateActiveLine repeat the signatures of the
 * internal IConversationLineService.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessagesLineService
    {
        /// <summary>
        /// Takes a message id as well as the index, unlike IConversationLineService.UpdateReadLine.
        /// </summary>
        Task ReadMessages(string conversationId, long messageIndex, string messageId);

        Task UpdateDeliverLine(string conversationId, MessageEntity messages);

        Task UpdateActiveLine(MessageEntity message);
    }
}
