/*
 * Subscribes or unsubscribes socket-reconnect handling and synchronizes the device asynchronously.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface ISynchronizeService
    {
        void SubscribeSocketReconnect();
        void UnsubscribeSocketReconnect();
        Task SynchronizeDevice();
    }
}
