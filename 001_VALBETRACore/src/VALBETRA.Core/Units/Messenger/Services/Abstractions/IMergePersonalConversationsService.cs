/*
 * Merges personal conversations given as the GetConversationResponseData type the conversation API
 * returns, either one or a list; neither form returns a result.
 */
using VALBETRA.Core.Units.Messenger.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMergePersonalConversationsService
    {
        Task TryMergeLocalConversations(List<GetConversationResponseData> personalConversations);

        Task TryMergeLocalConversation(GetConversationResponseData personalConversation);
    }
}
