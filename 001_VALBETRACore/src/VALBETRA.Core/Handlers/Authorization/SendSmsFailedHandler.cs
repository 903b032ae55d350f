/*
 * Tells the notification hub that sending an SMS failed. The payload is never read, so every such
 * message produces the same call.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Authorization
{
    public class SendSmsFailedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().SendSmsFailed();

            return Task.FromResult(false);
        }
    }
}
