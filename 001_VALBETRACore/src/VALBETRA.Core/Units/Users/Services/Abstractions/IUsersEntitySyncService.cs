/*
 * Declares asynchronous deletion of users by a list of ids, and insert-or-update of user entities
 * that returns a list of entities.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Users.Entities;

namespace VALBETRA.Core.Units.Users.Services.Abstractions
{
    public interface IUsersEntitySyncService
    {
        Task Delete(List<string> userIds);
        Task<List<UserEntity>> InsertOrUpdate(List<UserEntity> userEntities, bool withoutUpdateTime = false);
    }
}
