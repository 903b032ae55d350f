/*
 * Handles a socket event deleting a notification. The payload is read only for its id, which is
 * passed to the hub's DeleteNotification.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Publications.DTO;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Notifications
{
    public class NotificationDeletedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            var addedNotification = ((JToken)messageData.Data).ToObject<IdDTO>();
            // A null payload returns an already completed task without touching the hub.
            if (addedNotification == null)
            {
                return Task.FromResult(false);
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().DeleteNotification(addedNotification.Id);
            return Task.FromResult(false);
        }
    }
}
