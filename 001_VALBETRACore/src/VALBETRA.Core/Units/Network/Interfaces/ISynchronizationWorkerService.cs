/*
 * Internal worker with the same call as IServerRequestQueueService.GetResponseAsync, except that
 * the timeout has no default and must be passed.
 */
using VALBETRA.Core.Units.Network.Models;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    internal interface ISynchronizationWorkerService
    {
        Task<SocketResponseData> GetResponseAsync(ServerRequest request, TimeSpan requestTimeout);
    }
}
