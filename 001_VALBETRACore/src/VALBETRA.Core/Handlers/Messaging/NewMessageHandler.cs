/*
 * Handles an incoming chat message. It makes sure the conversation is available, stores the sender
 * and the message locally and republishes the cached conversation. It then moves the delivery or
 * active line, preloads photo images and finally tells the hub that messages arrived.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Mappers;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Models;
using MvvmCross;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Common.Interfaces;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.Handlers.Messaging
{
    internal class NewMessageHandler : BaseSocketHandler
    {
        public override async Task HandleMessageAsync(SocketResponseData messageData)
        {
            // All steps sit in one try with an empty catch. A failure partway keeps the earlier
            // steps, skips the rest and reports nothing to the caller.
            try
            {
                var serverMessage = ((JToken)messageData.Data).ToObject<MessageDTO>();
                var conversationResult = await Mvx.IoCProvider.Resolve<IConversationFetchService>().FetchConversation(serverMessage?.ConversationId).ConfigureAwait(false);

                // Nothing is stored or published unless the conversation fetch reports success.
                if (conversationResult)
                {
                    await Mvx.IoCProvider.Resolve<ISyncDataContextService>().UsersEntitySyncService.InsertOrUpdate(new System.Collections.Generic.List<UserEntity>() { serverMessage.DtoToUserEntity() }, false);

                    var messageEntity = await Mvx
                        .IoCProvider
                        .Resolve<IMessageEntitySyncService>()
                        .InsertOrUpdate(serverMessage.DtoToEntity())
                        .ConfigureAwait(false);
                    var conversation = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetConversation(messageEntity.ConversationId).ConfigureAwait(false);
                    // Published even when the cache returned null, in which case the array holds a
                    // single null element.
                    Mvx.IoCProvider?.Resolve<IInternalNotificationHubService>()?.OnConversations(new[] { conversation });

                    if (conversation != null)
                    {
                        // A message from someone else moves the delivery line. A message whose
                        // SenderId matches the current profile id moves the active line instead.
                        if (serverMessage?.SenderId != Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id)
                        {
                            await Mvx.IoCProvider.Resolve<IMessagesLineService>().UpdateDeliverLine(conversation.Id, messageEntity);
                        }
                        else
                        {
                            await Mvx.IoCProvider.Resolve<IMessagesLineService>().UpdateActiveLine(messageEntity);
                        }
                    }

                    // TryResolve skips the preload step quietly when no preload service is
                    // registered.
                    if (messageEntity.MessageType == ContentType.PHOTO && Mvx.IoCProvider.TryResolve<IPreloadImageService>(out var preloadImageService))
                    {
                        preloadImageService.PreloadImage(messageEntity.Payload.TryDeserializeString<PhotoPayloadDTO>()?.Code.GetPreloadImageUri());
                    }
                    // Maps serverMessage again instead of reusing messageEntity, the object
                    // returned by the upsert.
                    Mvx.IoCProvider?.Resolve<IInternalNotificationHubService>()?.MessagesReceived(new[] { serverMessage.DtoToEntity() });
                }
            }
            catch { }
        }
    }
}
