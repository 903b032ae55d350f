/*
 * Logs out asynchronously and subscribes to automatic logout synchronously.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Authorization.Interfaces
{
    public interface ILogOutService
    {
        Task Logout();
        void SubscribeAutoLogout();
    }
}
