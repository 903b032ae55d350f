/*
 * Socket adapter contract: a version string, a SocketStatus, bool-returning send and open, a close
 * with no result, and an opened flag.
 */
using VALBETRA.Core.Units.Network.Enums;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface ISocketAdapterService
    {
        /// <summary>
        /// Only this adapter exposes SocketVersion; IAuthorizationSocketAdapterService does not
        /// have it.
        /// </summary>
        string SocketVersion { get; }

        SocketStatus SocketStatus { get; }

        Task<bool> SendMessageAsync(string message);

        Task<bool> OpenAsync();

        Task CloseAsync();

        bool IsOpened { get; }
    }
}
