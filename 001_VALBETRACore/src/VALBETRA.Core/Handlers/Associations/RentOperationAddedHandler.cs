/*
 * Handles a rent-operation socket message by reading the payload as a BillOperation and handing it
 * to the hub's BillOperationAdded. Nothing is awaited, so a completed task is returned.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Associations
{
    internal class RentOperationAddedHandler : BaseSocketHandler
    {
        public override Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessageData = ((JToken)messageData.Data).ToObject<BillOperation>();

            // A payload that deserializes to null is dropped without any notification.
            if (serverMessageData == null)
            {
                return Task.FromResult(false);
            }

            Mvx.IoCProvider
                .Resolve<IInternalNotificationHubService>()
                .BillOperationAdded(serverMessageData);

            return Task.FromResult(false);
        }
    }
}
