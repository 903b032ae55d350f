/*
 * Declares member calls for a conversation. Add and delete take a conversation id with a list of
 * user ids and report only a ResponseStatus, while search returns a PageableResponse of
 * ConversationMember.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.API.Abstractions
{
    public interface IGroupMembersApiService
    {
        Task<TryApiResult<ResponseStatus>> AddConversationMembers(string conversationId, List<string> userIds);

        Task<TryApiResult<ResponseStatus>> DeleteConversationMembers(string conversationId, List<string> userIds);

        /// <summary>
        /// A caller that omits paging gets page 0 with 20 items per page.
        /// </summary>
        Task<TryApiResult<PageableResponse<ConversationMember>>> SearchGroupMembers(string groupId, string query, int page = 0, int size = 20);

        Task<TryApiResult<MemberLTO>> GetUserLto(string userId);
    }
}
