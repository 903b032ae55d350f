/*
 * Reads users from the local EF Core database. Each call opens a context from IDataContextService
 * and disposes it when the method ends. Lookups by id use AsNoTracking, so the returned entities
 * are detached and changing them writes nothing back. GetUsersForGroupCreation projects users who
 * appear as the interlocutor of a personal conversation into UserView, leaving Line2 unset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Users.Services.Implementations
{
    /// <summary>
    /// Reads the users kept in the local database
    /// </summary>
    public class UsersCacheService : IUsersCacheService
    {
        private readonly IDataContextService _dataContextService;

        public UsersCacheService(IDataContextService dataContextService)
        {
            _dataContextService = dataContextService;
        }

        public async Task<UserEntity> GetUser(string userId)
        {
            using var context = _dataContextService.CreateContext();
            // Returns null when no user has the id.
            return await context.Users.AsNoTracking().FirstOrDefaultAsync(x => x.Id == userId);
        }

        /// <summary>
        /// The users that have a personal conversation with the current user
        /// </summary>
        public async Task<List<UserView>> GetUsersForGroupCreation()
        {
            using var context = _dataContextService.CreateContext();
            // This stays an IQueryable, so it is composed into the users query below instead of
            // being loaded on its own.
            var interlocutorIds = context.Conversations
                .Where(x => x.Type == ConversationType.PERSONAL && x.InterlocutorId != null)
                .Select(x => x.InterlocutorId);

            // The await stays inside the method so the context is disposed only after the query
            // finishes.
            return await context.Users
                .Where(x => interlocutorIds.Contains(x.Id))
                .Select(x => new UserView
                {
                    Id = x.Id,
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    PaternalName = x.PaternalName,
                    AvatarLink = x.AvatarLink
                })
                .ToListAsync();
        }

        public async Task<List<UserEntity>> GetUsersByIds(List<string> profileIds)
        {
            // A null or empty list returns an empty list without opening a context, so callers
            // need no null check.
            if (profileIds == null || profileIds.Count == 0)
            {
                return new List<UserEntity>();
            }

            using var context = _dataContextService.CreateContext();
            // Ids with no row in the database are simply absent from the result. Callers find the
            // missing ones by comparing ids.
            return await context.Users.AsNoTracking().Where(x => profileIds.Contains(x.Id)).ToListAsync();
        }
    }
}
