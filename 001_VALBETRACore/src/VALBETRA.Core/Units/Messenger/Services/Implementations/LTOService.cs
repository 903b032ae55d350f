/*
 * Fetches a user's LTO data through the group-members API and hands it back as a TryResult, so
 * callers see only success and the value, without the API result wrapper.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class LTOService : ILTOService
    {
        private readonly IGroupMembersApiService _groupMembersApiService;

        public LTOService(IGroupMembersApiService groupMembersApiService)
        {
            _groupMembersApiService = groupMembersApiService;
        }

        public async Task<TryResult<MemberLTO>> GetMembersLto(string userId)
        {
            TryApiResult<MemberLTO> lto = await _groupMembersApiService.GetUserLto(userId);

            // On an unsuccessful API call, any partial result is discarded.
            if (!lto.OperationSucceeded)
            {
                return TryResult.Unsucceed<MemberLTO>();
            }
            return TryResult.Create<MemberLTO>(true, lto.Result);
        }
    }
}
