/*
 * Forwards a call-status socket message to the notification hub as CallStatusData and ignores a
 * null payload. The work is synchronous, so a completed task is returned.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Authorization
{
    public class CallStatusChangedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            // The cast succeeds only when Data is a JToken.
            var response = ((JToken)messageData.Data).ToObject<CallStatusData>();

            if (response == null)
            {
                return Task.FromResult(false);
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().CallStatusChanged(response);

            return Task.FromResult(false);
        }
    }
}
