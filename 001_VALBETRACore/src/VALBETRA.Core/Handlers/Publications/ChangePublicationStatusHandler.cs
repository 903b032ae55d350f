/*
 * Reads a publication's new status from a socket payload and applies it through the publication
 * editing service's LocalChangeStatus, which receives only the id and the status.
 */
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Publications
{
    public class ChangePublicationStatusHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var statusData = ((JToken)messageData.Data).ToObject<ChangePublicationStatusNotification>();
            // A payload that converts to null changes nothing.
            if (statusData == null)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IPublicationEditingService>().LocalChangeStatus(statusData.PublicationId, statusData.Status);
        }
    }
}
