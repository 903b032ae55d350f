/*
 * Reports whether the device has a connection right now by reading the connectivity service's
 * IsConnected on each access; it stores no state of its own.
 */
using VALBETRA.Core.Common.Interfaces;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Whether the device can reach the internet now.
    /// </summary>
    public class NetworkAccessibilityService : INetworkAccessibilityService
    {
        private readonly IConnectivityService _connectivityService;

        public NetworkAccessibilityService(IConnectivityService connectivityService)
        {
            _connectivityService = connectivityService;
        }

        /// <summary>
        /// The value is read again on every access and is never cached.
        /// </summary>
        public bool HasAccess => _connectivityService.IsConnected;
    }
}
