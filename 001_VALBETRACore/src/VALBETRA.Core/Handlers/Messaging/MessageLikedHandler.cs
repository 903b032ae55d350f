/*
 * Handles a socket event liking a message. The cached message takes the server's liked flag and
 * like count, is saved, and is sent to message listeners whichever conversation is open.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Handlers.Messaging
{
    public class MessageLikedHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            var serverMessage = ((JToken)messageData.Data).ToObject<MessageLikedData>();
            var messageObject = await Mvx.IoCProvider.Resolve<IMessageCacheService>().GetMessage(serverMessage.MessageId);

            // A message absent from the local cache is skipped, so likes on unloaded messages are
            // not stored.
            if (messageObject == null)
            {
                return;
            }

            // Both values are taken from the server as given, not incremented locally.
            messageObject.Liked = serverMessage.Liked;
            messageObject.LikesCount = serverMessage.LikesCount;

            await Mvx.IoCProvider.Resolve<ISyncDataContextService>().MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);
            Mvx.IoCProvider.Resolve<IInternalNotificationHubService>().MessagesReceived(new MessageEntity[] { messageObject });
        }
    }
}
