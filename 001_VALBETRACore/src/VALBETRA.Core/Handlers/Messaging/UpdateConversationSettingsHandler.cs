/*
 * Applies a conversation settings change that arrives over the socket. The local settings are
 * updated first and the hub is told of the change. The conversation is then read back from the
 * cache and republished to conversation listeners.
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
    internal class UpdateConversationSettingsHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<UpdateConversationSettingsData>();

            if (serverMessage == null)
            {
                return;
            }

            await Mvx.IoCProvider
                       .Resolve<IConversationSettingsService>()
                       .UpdateLocalConversationSettings(serverMessage);

            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().UpdateConversationSettings(serverMessage);

            // Read only after the local update has been awaited. No null check follows, so a
            // missing conversation is published as a null element.
            var conversation = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetConversation(serverMessage.ConversationId);
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().OnConversations(new[] { conversation });
        }
    }
}
