using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Users.Services.Abstractions
{
    using VALBETRA.Core.Common.Models.ViewModelParameters;
    using VALBETRA.Core.Units.Messenger.DTO;
    using VALBETRA.Core.Units.Users.DTO;

    /// <summary>
    /// Two CreateOrUpdateUser overloads: one takes view model data, the other an OpenUserProfile
    /// with the userId passed separately. CreateUserIfNotExists creates a user only when none
    /// exists locally. CreateUsersIfNotExists works from conversation responses and returns no
    /// status.
    /// </summary>
    public interface IUserCreatorService
    {
        /// <summary>
        ///     Creates new or updates existing user locally and sends them to remote db if online
        /// </summary>
        /// <param name="userData">Data, transferred from view model</param>
        /// <returns>Result status</returns>
        Task<bool> CreateOrUpdateUser(UserProfileViewModelParameter userData);

        /// <summary>
        ///     Creates new or updates existing user
        /// </summary>
        /// <param name="userData">Open user profile response object</param>
        /// <param name="userId">User Id</param>
        Task<bool> CreateOrUpdateUser(OpenUserProfile userData, string userId);

        /// <summary>
        ///     Creates user if not exists locally and sends them to remote db if online
        /// </summary>
        /// <param name="userData">Data, transferred from view model</param>
        /// <returns>Result status</returns>
        Task<bool> CreateUserIfNotExists(UserProfileViewModelParameter userData);

        /// <summary>
        ///     Creates users from given conversations if not exists
        /// </summary>
        /// <param name="conversations">List of conversations</param>
        /// <returns>Async task</returns>
        Task CreateUsersIfNotExists(List<GetConversationResponseData> conversations);
    }
}
