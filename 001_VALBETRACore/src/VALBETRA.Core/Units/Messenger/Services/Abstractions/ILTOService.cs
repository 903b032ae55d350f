/*
 * Returns the same MemberLTO type that IGroupMembersApiService.GetUserLto does, but wrapped in
 * TryResult rather than TryApiResult.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Models;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface ILTOService
    {
        Task<TryResult<MemberLTO>> GetMembersLto(string userId);
    }
}
