/*
 * Callback that takes a SocketResponseData and returns nothing.
 */
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface INotificationObserver
    {
        void MessageReceived(SocketResponseData message);
    }
}
