/*
 * Handles a socket event reporting publication views by reading the payload as view data and
 * forwarding it to the hub's PublicationViewsCountChanged.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class PublicationViewedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var notification = ((JToken)messageData.Data).ToObject<PublicationViews>();
            // Null payloads are ignored, and nothing is stored locally here.
            if (notification == null)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().PublicationViewsCountChanged(notification);
        }
    }
}
