/*
 * Handles a socket event rating a publication by parsing the rate data and forwarding it to the
 * hub's PublicationRateChanged. Null payloads are dropped.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class PublicationRatedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var rateData = ((JToken)messageData.Data).ToObject<PublicationRateData>();
            if (rateData == null)
            {
                return;
            }

            // The parsed data is forwarded unchanged, and no local store is written here.
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().PublicationRateChanged(rateData);
        }
    }
}
