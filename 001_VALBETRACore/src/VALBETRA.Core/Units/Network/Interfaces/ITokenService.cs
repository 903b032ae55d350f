/*
 * Exposes the current JWToken read-only, with two refresh calls and a synchronous Clean.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Models;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface ITokenService
    {
        JWToken JWToken { get; }

        /// <summary>
        /// Returns the token in TryResult, while RefreshAccessToken returns no result.
        /// </summary>
        Task<TryResult<JWToken>> RefreshToken();

        Task RefreshAccessToken();

        void Clean();
    }
}
