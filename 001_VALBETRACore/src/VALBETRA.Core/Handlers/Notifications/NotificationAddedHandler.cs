/*
 * Handles a socket event adding a notification. The payload is parsed and passed to the hub's
 * UpdateNotification, the same call the updated-notification handler uses.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Notifications.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Notifications
{
    class NotificationAddedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            var addedNotification = ((JToken)messageData.Data).ToObject<Notification>();
            if (addedNotification == null)
            {
                // The method does no awaiting, so it returns an already completed task on both
                // paths.
                return Task.FromResult(false);
            }

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().UpdateNotification(addedNotification);
            return Task.FromResult(false);
        }
    }
}
