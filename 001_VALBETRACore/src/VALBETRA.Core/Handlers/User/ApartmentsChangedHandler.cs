using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;

namespace VALBETRA.Core.Handlers.User
{
    /// <summary>
    ///     A change of the user's apartments came over the socket: the apartments are loaded again
    /// </summary>
    public abstract class ApartmentsChangedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().RefreshApartments();
            return Task.FromResult(true);
        }
    }
}
