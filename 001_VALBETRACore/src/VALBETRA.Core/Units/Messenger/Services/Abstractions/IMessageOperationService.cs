/*
 * Deletes a message by conversation id and message id, in a local form with no result and in a
 * bool-returning form.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageOperationService
    {
        Task DeleteLocalMessage(string conversationId, string messageId);

        Task<bool> DeleteMessage(string conversationId, string messageId);
    }
}
