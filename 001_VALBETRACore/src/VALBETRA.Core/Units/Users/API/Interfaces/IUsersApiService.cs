using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Users.API.Interfaces
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Users.DTO;
    using VALBETRA.Core.Units.Users.Models;

    /// <summary>
    /// GetUsers takes many ids in one call and no page arguments, yet it returns a
    /// PageableResponse. GetUserProfile returns an OpenUserProfile for a single id.
    /// </summary>
    public interface IUsersApiService
    {
        /// <summary>
        ///     Loads list of users via their uniqie guids (e.g. to display vote variant voters)
        /// </summary>
        /// <param name="userIds">Unique user guids</param>
        /// <see cref="User">See class to learn more about user model</see>
        /// <returns>List of <see cref="User">User</see> or error code</returns>
        Task<TryApiResult<PageableResponse<User>>> GetUsers(List<string> userIds);

        /// <summary>
        ///     Loads user profile by unique identifier
        /// </summary>
        /// <param name="userId">Unique user guid</param>
        /// <returns></returns>
        Task<TryApiResult<OpenUserProfile>> GetUserProfile(string userId);
    }
}
