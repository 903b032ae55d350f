/*
 * Declares asynchronous user lookups by id; two of the three calls wrap their outcome in
 * TryResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Users.DTO;
using VALBETRA.Core.Units.Users.Entities;

namespace VALBETRA.Core.Units.Users.Services.Abstractions
{
    public interface IUserFetchService
    {
        Task<TryResult<List<UserEntity>>> FetchProfilesAsync(List<string> profileIds);
        /// <summary>
        /// Returns a bare Task, so callers receive no result value.
        /// </summary>
        Task GetOrUpdateUsers(List<string> profileIds);
        Task<TryResult<OpenUserProfile>> GetAndUpdateOpenUserProfile(string userId);
    }
}
