/*
 * Reads and changes the user's privacy settings through the shared private REST service. Both
 * methods target one users-API privacy address, built by ServerUrlFactory, and only the HTTP verb
 * differs. The class keeps no state apart from the injected service, and it returns each task
 * without awaiting it.
 */
using System.Collections.Generic;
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
    public class PrivacyApiService : IPrivacyApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public PrivacyApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<ResponseStatus>> ChangePrivacy(Privacy privacy)
        {
            // The setting is wrapped in a one-element list, which matches the list shape that
            // GetPrivacy reads back from the same address.
            return _privateRestApiService.TryPostAsync(new List<Privacy>() {privacy},
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users,
                    PrivacyApiCommand.Privacy));
        }

        public Task<TryApiResult<List<Privacy>>> GetPrivacy()
        {
            // The result is a list of Privacy items, so callers must pick the setting they need
            // rather than expect a single object.
            return _privateRestApiService.TryGetAsync<List<Privacy>>(ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Users,
                PrivacyApiCommand.Privacy));
        }
    }
}
