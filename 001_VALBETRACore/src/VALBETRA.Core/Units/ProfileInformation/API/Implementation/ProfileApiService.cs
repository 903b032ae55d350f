/*
 * Reads, updates and deletes the signed-in user's profile. Every method sends its request through
 * the injected private REST service to the same users-API profile address, built by
 * ServerUrlFactory. Only the verb changes: GET reads, PUT replaces and DELETE removes. The class
 * holds only the service reference, so calls may come in any order.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.ProfileInformation.API.Implementation
{
    internal class ProfileApiService : IProfileApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public ProfileApiService(IPrivateRestApiService privateRestAttemptService)
        {
            _privateRestApiService = privateRestAttemptService;
        }

        #region IProfileApiService implementation

        public Task<TryApiResult<Profile>> GetProfile()
        {
            return _privateRestApiService.TryGetAsync<Profile>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, ProfileApiCommand.Profile));
        }

        public Task<TryApiResult<ResponseStatus>> UpdateProfile(Profile profile)
        {
            // The whole Profile is sent with PUT, so the caller should pass a fully filled object
            // rather than only the changed fields.
            return _privateRestApiService.TryPutAsync(profile,
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, ProfileApiCommand.Profile));
        }

        public Task<TryApiResult<ResponseStatus>> DeleteAccount()
        {
            // A new empty object is passed as the request body, because this delete overload takes
            // a body argument. The address alone names the profile to remove.
            return _privateRestApiService.TryDeleteAsync(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, ProfileApiCommand.Profile));
        }

        #endregion
    }
}
