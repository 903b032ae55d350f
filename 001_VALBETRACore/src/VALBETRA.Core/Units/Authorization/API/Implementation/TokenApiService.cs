/*
 * Gets a new AuthorizationResponse by posting RefreshTokenData to the authorization API's
 * refresh-token command through the public REST service.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Authorization.API.Implementation
{
    public class TokenApiService : ITokenApiService
    {
        private readonly IPublicRestApiService _restAttempService;

        public TokenApiService(IPublicRestApiService restAttempService)
        {
            _restAttempService = restAttempService;
        }

        /// <summary>
        /// The token argument is sent under the JSON key refreshToken. Unlike the GET calls in
        /// AuthorizationApiService, no device headers are added; the device id travels in the body
        /// instead.
        /// </summary>
        public Task<TryApiResult<AuthorizationResponse>> RefreshToken(string token, ClientId clientId,
            ClientType clientType, string deviceId) =>
            _restAttempService.TryPostAsync<RefreshTokenData, AuthorizationResponse>(
                new RefreshTokenData(token, clientId, clientType, deviceId),
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization, TokenApiCommand.RefreshToken));
    }
}
