/*
 * Awaits a SocketResponseData for a ServerRequest; an omitted timeOut arrives as TimeSpan.Zero,
 * the default value of TimeSpan.
 */
using VALBETRA.Core.Units.Network.Models;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface IServerRequestQueueService
    {
        Task<SocketResponseData> GetResponseAsync(ServerRequest serverRequest, TimeSpan timeOut = default);
    }
}
