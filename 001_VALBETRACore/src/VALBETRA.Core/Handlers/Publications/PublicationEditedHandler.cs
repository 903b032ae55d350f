/*
 * Handles a socket event editing a publication by forwarding the parsed publication to the hub's
 * PublicationEdited. A null payload is ignored.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class PublicationEditedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var publication = ((JToken)messageData.Data).ToObject<Publication>();
            if (publication == null)
            {
                return;
            }

            // The whole parsed publication is forwarded as received, with nothing stored here.
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().PublicationEdited(publication);
        }
    }
}
