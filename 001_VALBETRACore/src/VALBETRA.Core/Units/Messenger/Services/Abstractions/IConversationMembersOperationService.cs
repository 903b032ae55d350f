/*
 * Member changes for a conversation: add and delete return bool, while the member count and own
 * active flag are set without a result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationMembersOperationService
    {
        /// <summary>
        /// Argument order is userIds then conversationId, the reverse of
        /// IGroupMembersApiService.AddConversationMembers.
        /// </summary>
        Task<bool> AddConversationMember(List<string> userIds, string conversationId);

        Task<bool> DeleteConversationMember(List<string> userIds, string conversationId);

        Task UpdateMembersCount(string conversationId, int membersCount);

        Task UpdateOwnActiveInConversation(string conversationId, bool active);
    }
}
