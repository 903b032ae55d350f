/*
 * Writes users into the local database from two kinds of input. Screen parameters and open
 * profiles each become one UserEntity, stored through Save. Conversation lists are reduced to
 * interlocutor ids that the cache lacks, and those users are loaded from the users API in one
 * call. Save reads the cached row first to carry over its UpdateTime, then asks the sync service
 * to insert or update. It reports success only if the returned list holds the id. Null data or an
 * empty id returns false without touching the database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Users.API.Interfaces;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Units.Users.Mappers;
using VALBETRA.Core.Units.Users.Services.Abstractions;

namespace VALBETRA.Core.Units.Users.Services.Implementations
{
    /// <summary>
    /// Writes the users that the screens and the conversations name into the local database
    /// </summary>
    public class UserCreatorService : IUserCreatorService
    {
        private readonly IUsersApiService _usersApiService;
        private readonly IUsersEntitySyncService _usersEntitySyncService;
        private readonly IUsersCacheService _usersCacheService;

        public UserCreatorService(IUsersApiService usersApiService,
            IUsersEntitySyncService usersEntitySyncService,
            IUsersCacheService usersCacheService)
        {
            _usersApiService = usersApiService;
            _usersEntitySyncService = usersEntitySyncService;
            _usersCacheService = usersCacheService;
        }

        /// <summary>
        /// Only the id is required. The other fields are copied as given, null included.
        /// </summary>
        public Task<bool> CreateOrUpdateUser(UserProfileViewModelParameter userData)
        {
            if (string.IsNullOrEmpty(userData?.Id))
            {
                return Task.FromResult(false);
            }

            return Save(new UserEntity
            {
                Id = userData.Id,
                FirstName = userData.FirstName,
                LastName = userData.LastName,
                PaternalName = userData.PaternalName,
                AvatarLink = userData.AvatarLink
            });
        }

        /// <summary>
        /// The id comes as its own argument. When UserName is null, all three name fields are null.
        /// </summary>
        public Task<bool> CreateOrUpdateUser(OpenUserProfile userData, string userId)
        {
            if (userData == null || string.IsNullOrEmpty(userId))
            {
                return Task.FromResult(false);
            }

            return Save(new UserEntity
            {
                Id = userId,
                FirstName = userData.UserName?.FirstName,
                LastName = userData.UserName?.LastName,
                PaternalName = userData.UserName?.PaternalName,
                AvatarLink = userData.AvatarLink
            });
        }

        /// <summary>
        /// A user already cached returns true without its fields being refreshed. Only a missing
        /// user is created.
        /// </summary>
        public async Task<bool> CreateUserIfNotExists(UserProfileViewModelParameter userData)
        {
            if (string.IsNullOrEmpty(userData?.Id))
            {
                return false;
            }

            // Reads the cache directly instead of calling CreateOrUpdateUser, so an existing row
            // is left untouched.
            if (await _usersCacheService.GetUser(userData.Id) != null)
            {
                return true;
            }

            return await CreateOrUpdateUser(userData);
        }

        /// <summary>
        /// A null list, an empty list, or a list with only blank interlocutor ids does nothing.
        /// </summary>
        public async Task CreateUsersIfNotExists(List<GetConversationResponseData> conversations)
        {
            // Distinct makes two conversations with the same interlocutor ask for that user once.
            var interlocutorIds = conversations?
                .Select(x => x.InterlocutorId)
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct()
                .ToList();
            if (interlocutorIds == null || interlocutorIds.Count == 0)
            {
                return;
            }

            var cachedUsers = await _usersCacheService.GetUsersByIds(interlocutorIds);
            // Example: with ids [a, b, c] and only a cached, missingIds is [b, c].
            var missingIds = interlocutorIds.Where(id => cachedUsers.All(x => x.Id != id)).ToList();
            if (missingIds.Count == 0)
            {
                return;
            }

            var result = await _usersApiService.GetUsers(missingIds);
            // An API failure is silent: nothing is written and no error reaches the caller.
            if (!result.OperationSucceeded)
            {
                return;
            }

            // When the result is null, the null-conditional passes null on to InsertOrUpdate.
            await _usersEntitySyncService.InsertOrUpdate(result.Result?.Content.ToEntities());
        }

        /// <summary>
        /// Inserts the user or updates its fields, keeping the server update time already stored
        /// </summary>
        private async Task<bool> Save(UserEntity user)
        {
            var cachedUser = await _usersCacheService.GetUser(user.Id);
            // Keeps the server update time already stored, so a local save does not change it. A
            // user not yet cached gets 0.
            user.UpdateTime = cachedUser?.UpdateTime ?? 0;

            var saved = await _usersEntitySyncService.InsertOrUpdate(new List<UserEntity> { user }, true);
            // Success means the sync service returned an entity with the same id. An empty
            // returned list gives false.
            return saved.Any(x => x.Id == user.Id);
        }
    }
}
