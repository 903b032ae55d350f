/*
 * Declares asynchronous lookups that return one user entity, entities for a list of ids, or
 * UserView items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Users.Entities;

namespace VALBETRA.Core.Units.Users.Services.Abstractions
{
    public interface IUsersCacheService
    {
        Task<UserEntity> GetUser (string userId);
        Task<List<UserView>> GetUsersForGroupCreation();
        Task<List<UserEntity>> GetUsersByIds(List<string> profileIds);
    }
}
