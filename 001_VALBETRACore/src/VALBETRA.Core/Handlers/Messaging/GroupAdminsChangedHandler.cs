/*
 * Handles a socket event changing a group's admins by passing the parsed payload to the
 * conversation settings service's UpdateGroupAdmin.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    public class GroupAdminsChangedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var message = ((JToken)messageData.Data).ToObject<GroupAdminsChangedData>();
            // A payload without a group id is ignored.
            if (string.IsNullOrEmpty(message?.GroupId))
            {

                return;
            }

            await Mvx.IoCProvider.Resolve<IConversationSettingsService>().UpdateGroupAdmin(message).ConfigureAwait(false);
        }
    }
}
