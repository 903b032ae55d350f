/*
 * Clears one conversation by id and returns a bool result.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationClearService
    {
        Task<bool> ClearConversation(string conversationId);
    }
}
