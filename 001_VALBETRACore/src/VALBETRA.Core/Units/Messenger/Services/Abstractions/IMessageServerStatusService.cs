/*
 * Sends read and delivered statuses: read with conversation id, index and message id, and
 * delivered with the message id alone.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageServerStatusService
    {
        Task SendMessageReadAsync(string conversationId, long messageIndex, string messageId);

        Task SendMessageDeliveredAsync(string messageId);
    }
}
