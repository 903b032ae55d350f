/*
 * Lets callers register and remove an INotificationObserver with a notification source.
 */
using VALBETRA.Core.Units.Network.Interfaces;
namespace VALBETRA.Core.Common.Interfaces
{
    public interface INotificationObservableService
    {
        void SetObserver(INotificationObserver observer);
        void RemoveObserver(INotificationObserver observer);
    }
}
