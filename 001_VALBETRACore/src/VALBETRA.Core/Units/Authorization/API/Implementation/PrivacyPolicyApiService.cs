/*
 * Fetches the privacy policy link record, a string value and a numeric version, with one GET
 * through the public REST service and no extra headers.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Authorization.API.Implementation
{
    public class PrivacyPolicyApiService : IPrivacyPolicyApiService
    {
        private readonly IPublicRestApiService _publicRestApiService;

        public PrivacyPolicyApiService(IPublicRestApiService publicRestApiService)
        {
            _publicRestApiService = publicRestApiService;
        }
    
        /// <summary>
        /// The URL comes from CreatePrivateRestUrl under ApiType.Feedback, while the request itself
        /// goes through the public service.
        /// </summary>
        public Task<TryApiResult<PrivacyPolicyLinkResponse>> GetPrivacyPolicyLink() =>
            _publicRestApiService.TryGetAsync<PrivacyPolicyLinkResponse>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, PrivacyPolicyApiCommand.GetPrivacyPolicyLink));
    }
}
