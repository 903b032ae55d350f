/*
 * Internal, so only code in this assembly sees it. It updates three lines per conversation:
 * deliver and active from a MessageEntity, and read from a long index. IMessagesLineService
 * declares the same UpdateDeliverLine and UpdateActiveLine signatures publicly.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    internal interface IConversationLineService
    {
        Task UpdateDeliverLine(string conversationId, MessageEntity messages);

        Task UpdateReadLine(string conversationId, long messageIndex);

        Task UpdateActiveLine(MessageEntity message);
    }
}
