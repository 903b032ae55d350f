/*
 * Refreshes authorization from a token, sending client id, client type and device id, and returns
 * an AuthorizationResponse.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.Units.Authorization.API.Interfaces
{
    public interface ITokenApiService
    {
        Task<TryApiResult<AuthorizationResponse>> RefreshToken(string token, ClientId clientId, ClientType clientType, string deviceId);
    }
}
