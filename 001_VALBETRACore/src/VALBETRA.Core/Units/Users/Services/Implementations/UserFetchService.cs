/*
 * Fetches users from the users API and stores them through the sync service. GetOrUpdateUsers
 * compares the requested ids with the cache and passes only the uncached ones to
 * FetchProfilesAsync, so cached users are not refetched. GetAndUpdateOpenUserProfile loads one
 * profile and hands it to the creator service, which stores it as a user entity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Users.API.Interfaces;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Units.Users.Mappers;
using VALBETRA.Core.Units.Users.Services.Abstractions;

namespace VALBETRA.Core.Units.Users.Services.Implementations
{
    /// <summary>
    /// Loads users from the server and keeps them in the local database
    /// </summary>
    public class UserFetchService : IUserFetchService
    {
        private readonly IUsersApiService _usersApiService;
        private readonly IUsersEntitySyncService _usersEntitySyncService;
        private readonly IUsersCacheService _usersCacheService;
        private readonly IUserCreatorService _userCreatorService;

        public UserFetchService(IUsersApiService usersApiService,
            IUsersEntitySyncService usersEntitySyncService,
            IUsersCacheService usersCacheService,
            IUserCreatorService userCreatorService)
        {
            _usersApiService = usersApiService;
            _usersEntitySyncService = usersEntitySyncService;
            _usersCacheService = usersCacheService;
            _userCreatorService = userCreatorService;
        }

        /// <summary>
        /// The ids are sent as given, with no filtering. The result holds the entities the sync
        /// service returned, not the raw API data.
        /// </summary>
        public async Task<TryResult<List<UserEntity>>> FetchProfilesAsync(List<string> profileIds)
        {
            var result = await _usersApiService.GetUsers(profileIds);
            // On failure nothing is written to the database.
            if (!result.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<UserEntity>>();
            }

            var users = await _usersEntitySyncService.InsertOrUpdate(result.Result?.Content.ToEntities());
            return TryResult.Create(true, users);
        }

        public async Task GetOrUpdateUsers(List<string> profileIds)
        {
            if (profileIds == null || profileIds.Count == 0)
            {
                return;
            }

            var cachedUsers = await _usersCacheService.GetUsersByIds(profileIds);
            // Distinct runs before the cache check, so [a, a, b] with a cached fetches only [b].
            var missingIds = profileIds.Distinct().Where(id => cachedUsers.All(x => x.Id != id)).ToList();
            if (missingIds.Count == 0)
            {
                return;
            }

            // The fetch result is ignored, so a failed fetch goes unnoticed by the caller.
            await FetchProfilesAsync(missingIds);
        }

        /// <summary>
        /// The API profile is returned even if storing it returns false, because the save result is
        /// ignored.
        /// </summary>
        public async Task<TryResult<OpenUserProfile>> GetAndUpdateOpenUserProfile(string userId)
        {
            var result = await _usersApiService.GetUserProfile(userId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Unsucceed<OpenUserProfile>();
            }

            await _userCreatorService.CreateOrUpdateUser(result.Result, userId);
            return TryResult.Create(true, result.Result);
        }
    }
}
