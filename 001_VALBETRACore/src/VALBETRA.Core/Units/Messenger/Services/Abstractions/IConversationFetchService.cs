/*
 * Two bool-returning fetches of one conversation by id, one of them named as going to the server.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationFetchService
    {
        Task<bool> FetchConversation(string conversationId);

        Task<bool> FetchConversationFromServer(string conversationId);
    }
}
