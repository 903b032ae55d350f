/*
 * Handles a socket event updating a notification by parsing the payload as a notification and
 * handing it to the hub's UpdateNotification. A null payload is skipped.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Notifications.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Notifications
{
    public class NotificationUpdatedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            var updatedNotification = ((JToken)messageData.Data).ToObject<Notification>();
            if (updatedNotification == null)
            {
                return Task.FromResult(false);
            }

            // This runs synchronously, and the returned task is already complete.
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().UpdateNotification(updatedNotification);
            return Task.FromResult(false);
        }
    }
}
