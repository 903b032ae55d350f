/*
 * Applies a change to a conversation's notification settings that arrives over the socket. The
 * settings are written locally first, and only after that completes is the same data sent to the
 * notification hub. A null payload is ignored.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Handlers.Messaging
{
    internal class UpdateConversationNotificationSettingsHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<ConversationNotificationSettingsData>();

            if (serverMessage == null)
            {
                return;
            }

            await Mvx.IoCProvider
                       .Resolve<IConversationNotificationSettingsService>()
                       .UpdateLocalConversationNotificationSettings(serverMessage);

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().UpdateConversationNotificationSettings(serverMessage);
        }
    }
}
