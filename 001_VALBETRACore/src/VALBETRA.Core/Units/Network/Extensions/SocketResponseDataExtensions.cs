using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Network.Extensions
{
    public static class SocketResponseDataExtensions
    {
        /// <summary>
        /// True when the message answers a request sent over the socket rather than notifying.
        /// </summary>
        public static bool IsResponse(this SocketResponseData response) =>
            !string.IsNullOrEmpty(response.OriginUuid);
    }
}
