/*
 * Serves conversation message pages from the local cache, and falls back to the messaging API or
 * checks the cache against it. GetAllUnreadMessages and GetOrPullMessages read the cache first.
 * When the cache page is empty and the index is positive, they go straight to PullMessages.
 * Otherwise the cached page is returned at once, and CheckMessagesPage runs a background pull that
 * sends a hash of that page, so newer server messages reach the notification hub. PullMessages
 * turns server DTOs into entities, stores the messages and their senders through the sync
 * services, and asks for photo previews when a preload service is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Mappers;
using VALBETRA.Core.Units.Messenger.Extensions;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class MessagePullService : IMessagePullService
    {
        private readonly IMessageCacheService _messageCacheService;
        private readonly IMessagingApiService _messagingApiService;
        private readonly ISyncDataContextService _syncDataContextService;
		private readonly IInternalNotificationHubService _internalNotificationHubService;

        public MessagePullService(
            IMessageCacheService messageCacheService,
            IMessagingApiService messagingApiService,
            ISyncDataContextService syncDataContextService,
			IInternalNotificationHubService internalNotificationHubService
        )
        {
            _messageCacheService = messageCacheService;
            _messagingApiService = messagingApiService;
            _syncDataContextService = syncDataContextService;
			_internalNotificationHubService = internalNotificationHubService;
		}

        /// <summary>
        /// Combines cached unread messages with a further page. When nothing is cached past
        /// lastViewedIndex, it falls back to a 50-message page from server time 0, with
        /// lastMessageIndex as the pull index. Otherwise the page is anchored at the smallest
        /// ServerReceiveTime and the smallest MessageIndex among the unread messages. That page is
        /// appended after the unread list, so the result holds the unread messages first and the
        /// fetched page after them.
        /// </summary>
        public async Task<List<MessageEntity>> GetAllUnreadMessages(string conversationId, long lastMessageIndex, long lastViewedIndex)
        {
            var unreadMessages = await _messageCacheService.GetAllUnreadMessages(conversationId, lastViewedIndex);

            if (unreadMessages.Count == 0)
            {
                return await GetOrPullMessages(conversationId, 0, lastMessageIndex, 50);
            }

            var messagesFromServer = await GetOrPullMessages(conversationId, unreadMessages.Min(x => x.ServerReceiveTime), unreadMessages.Min(x => x.MessageIndex), 50);

            unreadMessages.AddRange(messagesFromServer);

            return unreadMessages;
        }

        /// <summary>
        /// The server is called directly only when the cache returns nothing and lastMessageIndex
        /// is positive. With an index of 0, an empty cached list is returned as is. Every
        /// non-pulled result still starts the background check, which does not delay the return.
        /// </summary>
        public async Task<List<MessageEntity>> GetOrPullMessages(string conversationId, long serverReceiveTime, long lastMessageIndex, int count = 50)
        {
            var messages = await _messageCacheService.GetMessages(conversationId, serverReceiveTime, count);

            if (!messages.Any() && lastMessageIndex > 0)
            {
                return await PullMessages(conversationId, lastMessageIndex, null, count);
            }
            else
            {
                CheckMessagesPage(conversationId, lastMessageIndex, messages);

                return messages;
            }
        }

        private void CheckMessagesPage(string conversationId, long lastMessageIndex, List<MessageEntity> messages)
        {
            // The task is discarded, so its exceptions never reach the caller; the catch below
            // logs them instead.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Drops FAILED messages and messages whose status is the enum's zero value.
                    // The rest are sorted by descending index before hashing, so the hash sent to
                    // the server depends on this order.
                    var succeededMessages =
                        messages
                            .Where(x => x.Status != MessageStatus.FAILED && x.Status != 0)
                            .OrderByDescending(x => x.MessageIndex)
                            .ToList();

                    // Sends the hash of the cached page with a page size of 20 rather than the
                    // caller's count. PullMessages returns an empty list when the call fails or
                    // yields nothing, and then nothing is published.
                    var serverMessages = await PullMessages(
                        conversationId,
                        lastMessageIndex,
                        succeededMessages.GetPageMd5String(),
                        20
                    );

                    if (!serverMessages.Any())
                    {
                        return;
                    }

                    // Messages reaching the hub here have already been stored by PullMessages.
                    _internalNotificationHubService.MessagesReceived(serverMessages);
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<ILogger<MessagePullService>>().Log(LogLevel.Error, e, nameof(CheckMessagesPage));
                }
            });
        }

        /// <summary>
        /// messagesHash is null on the direct path from GetOrPullMessages. A failed call, a null
        /// result or an empty list yields a new empty list rather than null.
        /// </summary>
        public async Task<List<MessageEntity>> PullMessages(string conversationId, long pullIndex, string messagesHash, int count = 20)
        {
            var result = await _messagingApiService.GetMessages(conversationId, pullIndex, count, messagesHash);

            if (!result.OperationSucceeded || result.Result == null || !result.Result.Any())
            {
                return new List<MessageEntity>();
            }

            var serverMessages = result.Result;
            var updatedMessages = serverMessages.DtosToEntities();

            // A clone of the entities is handed to storage, while the original list is the one
            // returned.
            await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(updatedMessages.Clone());

            // Keeps one DTO per distinct SenderId, the first in server order, and turns its sender
            // fields into a user entity. For example, ten messages from two senders update two
            // users.
            var updatedUsers = serverMessages
                .GroupBy(x => x.SenderId)
                .Select(x => x.FirstOrDefault());

            await _syncDataContextService.UsersEntitySyncService.InsertOrUpdate(updatedUsers.DtosToUserEntities(), false);

            // Preloading is optional and is skipped when no IPreloadImageService is registered.
            // Only PHOTO messages whose payload deserializes to a PhotoPayloadDTO contribute a
            // URI; the rest are removed by the null check.
            if (Mvx.IoCProvider.TryResolve<IPreloadImageService>(out var preloadImageService))
            {
                preloadImageService.PreloadImages(
                    updatedMessages
                        .Where(x => x.MessageType == Files.Enums.ContentType.PHOTO)
                        .Select(x => x.Payload.TryDeserializeString<PhotoPayloadDTO>())
                        .Where(x => x != null)
                        .Select(x => x.Code.GetPreloadImageUri())
                        .ToList()
                );
            }

            return updatedMessages;
        }
    }
}
