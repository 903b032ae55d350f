/*
 * Pulls conversations and their messages from the server into the local database and raises
 * notifications about what changed. SyncConversations is the entry point: under a single-permit
 * semaphore it uploads offline message statuses, pages through GetNewConversations from the cached
 * last update time, and then, when a check is pending, walks backwards through conversation
 * indexes in GetConversationDifference. Both paths pass each batch to ProcessConversations. It
 * deletes removed conversations, saves those whose embedded messages suffice, and fetches message
 * pages through SyncMessages for the rest before saving them. Messages for the conversation open
 * on screen are collected in a shared list while paging and published once the last page is saved.
 */
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Mappers;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Extend;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Sync state lives in instance fields, so all calls on one instance share the semaphore, the
    /// held messages and the last conversation index.
    /// </summary>
    public class ConversationSyncService : IConversationSyncService
    {
        private readonly IMessagingApiService _messagingApiService;
        private readonly IConversationApiService _conversationApiService;
        private readonly IDataContextService _dataContextService;
        private readonly IInternalNotificationHubService _notificationHub;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IUnreadMessageService _unreadMessageService;
        private readonly IMergePersonalConversationsService _mergePersonalConversationsService;
        private readonly IUserCreatorService _userCreatorService;
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IOfflineMessageStatusService _offlineMessageStatusService;
        private readonly IProfileService _profileService;
        private readonly IOpenedConversationService _openedConversationService;
        private readonly IPreloadImageService _preloadImageService;
        private readonly ILoadingStateService _loadingStateService;

        /// <summary>
        /// Set while SyncConversations holds the semaphore. A call with force false returns at once
        /// instead of queuing behind a running sync, while forced calls wait their turn.
        /// </summary>
        private bool _isInternalSyncing = false;

        /// <summary>
        /// True only around the GetNewConversations paging step, not during the difference check
        /// that follows it.
        /// </summary>
        public bool IsSyncing { get; set; } = false;

        /// <summary>
        /// Количество сообщений в списке переписок.
        /// </summary>
        private const int MessagesPage = 100;

        /// <summary>
        /// Single permit, so sync runs never overlap; it is released in the finally block of
        /// SyncConversations.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);
        /// <summary>
        /// LastGroupIndex from the most recent page of GetNewConversations. It stays -1 until a
        /// page is received, which makes GetConversationDifference report that a check is still
        /// needed.
        /// </summary>
        private int _lastConversationIndex = -1;
        /// <summary>
        /// Cached copy of a persisted setting, read in the constructor with default true, so a
        /// fresh install runs the difference check on its first sync.
        /// </summary>
        private bool _needConversationsCheck= false;

        /// <summary>
        /// Messages of the opened conversation saved during message paging; filled by
        /// SaveMessages(List&lt;MessageDTO&gt;), then published and emptied by SyncLastMessagePage.
        /// </summary>
        private readonly List<MessageEntity> _holdMessages = new List<MessageEntity>();

        /// <summary>
        /// Cached persisted flag. While it is false, the next SyncConversations wipes all local
        /// conversations and messages before syncing and then sets it, so the wipe runs once per
        /// stored setting.
        /// </summary>
        bool _v159MessengerForcedSync = false;

        public ConversationSyncService(IDataContextService dataContextService,
                                       IInternalNotificationHubService notificationHub,
                                       IConversationCacheService conversationCacheService,
                                       ISyncDataContextService syncDataContextService,
                                       IUnreadMessageService unreadMessageService,
                                       IMessagingApiService messagingApiService,
                                       IMergePersonalConversationsService mergePersonalConversationsService,
                                       ISettingsBaseService settingsBaseService,
                                       IOfflineMessageStatusService offlineMessageStatusService,
                                       IProfileService profileService,
                                       IConversationApiService conversationApiService,
                                       IUserCreatorService userCreatorService,
                                       IOpenedConversationService openedConversationService,
                                       IPreloadImageService preloadImageService,
                                       ILoadingStateService loadingStateService)
        {
            _dataContextService = dataContextService;
            _notificationHub = notificationHub;
            _conversationCacheService = conversationCacheService;
            _syncDataContextService = syncDataContextService;
            _unreadMessageService = unreadMessageService;
            _messagingApiService = messagingApiService;
            _mergePersonalConversationsService = mergePersonalConversationsService;
            _settingsBaseService = settingsBaseService;
            _offlineMessageStatusService = offlineMessageStatusService;
            _profileService = profileService;
            _conversationApiService = conversationApiService;
            _userCreatorService = userCreatorService;
            _openedConversationService = openedConversationService;
            _preloadImageService = preloadImageService;
            _loadingStateService = loadingStateService;
            // Both flags are read from settings here so their values survive restarts; the
            // properties below write them back on every change.
            _v159MessengerForcedSync = settingsBaseService.Get<bool>(false, "V159MessengerForcedSync");
            _needConversationsCheck = settingsBaseService.Get<bool>(true, "NeedConversationsCheck");
        }

        public bool NeedConversationsCheck
        {
            get => _needConversationsCheck;
            set
            {
                _needConversationsCheck = value;
                _settingsBaseService.Set<bool>(value, "NeedConversationsCheck");
            }
        }

        bool V159MessengerForcedSync
        {
            get => _v159MessengerForcedSync;
            set
            {
                _v159MessengerForcedSync = value;
                _settingsBaseService.Set<bool>(value, "V159MessengerForcedSync");
            }
        }

        public async Task SyncConversations(bool force = true)
        {
            // A non-forced call made while another sync runs is dropped. With the default force
            // true, the call waits on the semaphore and runs a full sync afterward.
            if (_isInternalSyncing && !force)
            {
                return;
            }

            await _blocker.WaitAsync().ConfigureAwait(false);

            _isInternalSyncing = true;

            _loadingStateService.StartPartialSync(LoadingViewType.Messenger);

            try
            {
                // One-time wipe. The flag is stored only after SaveChangesAsync completes, so a
                // wipe that throws is tried again on the next call.
                if (!V159MessengerForcedSync)
                {
                    await using var context = _dataContextService.CreateContext();
                    context.Conversations.RemoveRange(context.Conversations);
                    context.Messages.RemoveRange(context.Messages);
                    await context.SaveChangesAsync().ConfigureAwait(false);
                    V159MessengerForcedSync = true;
                }

                // Offline message statuses are uploaded before any server data is pulled.
                await _offlineMessageStatusService.UploadOfflineMessageStatuses();

                IsSyncing = true;

                var lastUpdateTime = await _conversationCacheService.GetLastUpdateTime();

                // Delta paging starts at page 0. The result is false if any page request or any
                // conversation's message sync failed.
                var result = await GetNewConversations(lastUpdateTime, 0);

                _loadingStateService.EndPartialSync(LoadingViewType.Messenger, result);

                IsSyncing = false;

                // After a successful delta with no pending check, the run ends here. Otherwise,
                // including after a failed delta, the index-based difference check runs from the
                // index of the last received page.
                if (result && !NeedConversationsCheck)
                {
                    _offlineMessageStatusService.ClearOfflineMessageStatuses();
                    return;
                }

                var need = await GetConversationDifference(_lastConversationIndex);

                // The setter persists the result, so an unfinished check carries over to the next
                // run or restart.
                NeedConversationsCheck = need;

                if (!NeedConversationsCheck)
                {
                    return;
                }

                _offlineMessageStatusService.ClearOfflineMessageStatuses();
            }
            catch (Exception e)
            {
                // Any exception marks the check as needed so a later run repairs what this one
                // missed, and closes the loading state as failed.
                NeedConversationsCheck = true;
                MvvmCross.Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<ConversationSyncService>>().Log(Microsoft.Extensions.Logging.LogLevel.Error, e, "SyncConversations");
                _loadingStateService.EndPartialSync(LoadingViewType.Messenger, false);
            }
            finally
            {
                // The finally block runs on every path, including the early returns, so the
                // semaphore is released after each run.
                _isInternalSyncing = false;
                _blocker.Release();
            }
        }


        /// <summary>
        /// Gets the new conversations.
        /// </summary>
        /// <param name="lastUpdateTime">The last update time.</param>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        private async Task<bool> GetNewConversations(long lastUpdateTime = 0, int page = 0)
        {
            // Requests one page of conversations changed since lastUpdateTime, each carrying up to
            // MessagesPage embedded messages.
            var conversationResponse = await _conversationApiService.SyncConversationsWithMessages(lastUpdateTime, page, AppSettings.DefaultPageSize, MessagesPage);

            if (!conversationResponse.OperationSucceeded)
            {
                return false;
            }

            var conversations = conversationResponse.Result.Page.Conversations;

            // Overwritten on every page, so after paging it holds the index reported by the last
            // page.
            _lastConversationIndex = conversationResponse.Result.LastGroupIndex;

            if (conversations.Count == 0)
            {
                return true;
            }

            // User records and merges for personal conversations are handled before the
            // conversations themselves are saved.
            await SaveInterlocutors(conversations);

            if (!await ProcessConversations(conversations))
            {
                return false;
            }

            // A page shorter than AppSettings.SmallPageSize is taken as the last one. Otherwise
            // the next page is fetched recursively with the same lastUpdateTime, one call per
            // page.
            if (conversations.Count < AppSettings.SmallPageSize)
            {
                return true;
            }

            return await GetNewConversations(lastUpdateTime, page + 1);
        }

        private async Task<bool> ProcessConversations(List<GetConversationResponseData> conversations)
        {
            // Conversations flagged as not existing on the server are removed locally and
            // announced.
            var deletedConversations = conversations.Where(x => !x.Exist);

            if (deletedConversations.Any())
            {
                await DeleteConversations(deletedConversations.ToList());
            }

            var existsConversations = conversations.Where(x => x.Exist);

            // These LINQ queries are lazy and are re-run at each Any and ToList.
            // NeedSyncConversationMessages only reads the response data, so every run yields the
            // same split.
            var notNeedForSyncMessagesConversations = existsConversations.Where(x => !NeedSyncConversationMessages(x));

            if (notNeedForSyncMessagesConversations.Any())
            {
                await SaveConversationsWithMessages(notNeedForSyncMessagesConversations.ToList());
            }

            var needForSyncMessagesConversations = existsConversations.Where(NeedSyncConversationMessages);

            if (!needForSyncMessagesConversations.Any())
            {
                return true;
            }

            foreach (var conversation in needForSyncMessagesConversations)
            {
                // Picks the index that paging starts after: the viewed index if nothing newer
                // arrived, otherwise 100 below the last index. Example: LastMessageIndex 500 and
                // LastViewMessageIndex 450 give 400.
                var lastViewedMessageIndex = conversation.LastMessageIndex <= conversation.LastViewMessageIndex ? conversation.LastViewMessageIndex : conversation.LastMessageIndex - 100;

                // The first failing conversation aborts the batch, and none of this batch's
                // conversations are saved.
                if (!await SyncMessages(conversation.ConversationId, conversation.LastMessageIndex, conversation.StartMessageIndex, lastViewedMessageIndex))
                {
                    return false;
                }
            }

            // Conversation rows are written only after all their messages have been synced.
            await SaveConversations(needForSyncMessagesConversations.ToList());

            return true;
        }

        private bool NeedSyncConversationMessages(GetConversationResponseData conversation)
        {
            // Without embedded messages, a fetch is needed only when the conversation spans at
            // least one index past its start. Example: last 11 and start 10 give true, while last
            // 10 and start 10 give false.
            if (conversation.Messages.IsNullOrEmpty())
            {
                if (conversation.LastMessageIndex - conversation.StartMessageIndex < 1)
                {
                    return false;
                }

                return true;
            }

            // With embedded messages, no fetch is needed if the last viewed or the last sent index
            // lies within 100 of the last index. Example: last 1000 and viewed 850 give false;
            // last 1000, viewed 800 and sent 700 give true.
            if (conversation.LastMessageIndex - conversation.LastViewMessageIndex <= 100)
            {
                return false;
            }

            if (conversation.LastMessageIndex - conversation.LastSendMessageIndex <= 100)
            {
                return false;
            }

            return true;
        }

        private async Task DeleteConversations(List<GetConversationResponseData> conversations)
        {
            List<string> conversationIdInList = conversations.Select(x => x.ConversationId).ToList();

            // Deletes by id locally first, then notifies listeners with the same id list.
            await _syncDataContextService.ConversationEntitySyncService.Delete(conversationIdInList);

            _notificationHub.ConversationsDeleted(conversationIdInList);
        }

        private async Task SaveConversations(List<GetConversationResponseData> conversations)
        {
            await _syncDataContextService
                    .ConversationEntitySyncService
                    .InsertOrUpdate(ConversationMapper.ToEntities(conversations), false);

            // Conversations are re-read from the cache service after writing, so listeners get the
            // stored state; the unread count is recomputed last.
            var updatedConversations = await _conversationCacheService.GetConversations(conversations.Select(x => x.ConversationId).ToList());

            _notificationHub.OnConversations(updatedConversations);

            await _unreadMessageService.UpdateCount();
        }

        private async Task SaveConversationsWithMessages(List<GetConversationResponseData> conversations)
        {
            // Сначала сохраняем сообщения
            await SaveMessages(conversations);

            // затем сам список переписок и количество непрочитанных
            await SaveConversations(conversations);
        }

        /// <summary>
        /// Gets the conversation difference.
        /// </summary>
        /// <param name="lastConversationIndex">Index of the last conversation.</param>
        private async Task<bool> GetConversationDifference(int lastConversationIndex)
        {
            // The return value tells whether a check is still needed: true on failure, false when
            // finished. This is the reverse of the success flag the other methods return. A
            // negative index means delta paging never received one, so the check stays pending.
            if (lastConversationIndex < 0)
            {
                return true;
            }

            // Gets the local index and update time of up to DefaultPageSize conversations at or
            // below the index, newest first.
            var currentVersions = await GetConversationDiff(lastConversationIndex);

            var localConversationsUpdateTime = new List<DiffConversations>();

            // Walks down from lastConversationIndex, stopping after DefaultPageSize indexes or at
            // 0, and sends each index with no local row as Updated 0. Example: index 5 with a page
            // size above 6 sends indexes 5 to 0.
            for (int index = lastConversationIndex; index > lastConversationIndex - AppSettings.DefaultPageSize && index >= 0; index--)
            {
                var conversation = currentVersions.FirstOrDefault(x => x.Index == index);

                if (conversation == null)
                {
                    localConversationsUpdateTime.Add(new DiffConversations
                    {
                        Index = index,
                        Updated = 0
                    });

                    continue;
                }

                localConversationsUpdateTime.Add(new DiffConversations
                {
                    Index = conversation.Index,
                    Updated = conversation.UpdateTime
                });
            }
            
            var conversationsResponse = await _conversationApiService.GetConversationsDifference(new ConversationDifferenceData
            {
                DiffConversations = localConversationsUpdateTime
            });

            // A failed request leaves the check pending, while a null result ends it.
            if (!conversationsResponse.OperationSucceeded)
            {
                return true;
            }

            var conversations = conversationsResponse.Result;

            if (conversations == null)
            {
                return false;
            }

            await SaveInterlocutors(conversations);

            // A processing failure keeps the check pending.
            if(!await ProcessConversations(conversations))
            {
                return true;
            }

            // Moves down one page of indexes, and the walk ends once that reaches 0 or less.
            // Example: if DefaultPageSize were 20, index 45 continues at 25, then at 5, and then
            // returns false.
            var indexToRequest = lastConversationIndex - AppSettings.DefaultPageSize;

            if(indexToRequest <= 0)
            {
                return false;
            }

            return await GetConversationDifference(indexToRequest);
        }

        /// <summary>
        /// Синхронизирует сообщения переписки
        /// </summary>
        /// <param name="conversationId">Id переписки</param>
        /// <param name="lastMessageIndex">Последний индекс переписки</param>
        /// <param name="startMessageIndex">Стартовый индекс переписки</param>
        /// <param name="lastViewedMessageIndex">Последний прочитанный индекс</param>
        /// <returns></returns>
        public async Task<bool> SyncMessages(string conversationId, long lastMessageIndex, long startMessageIndex, long lastViewedMessageIndex)
        {
            // The viewed index is clamped up to startMessageIndex, so paging never starts before
            // the conversation's first index.
            if (lastViewedMessageIndex < startMessageIndex)
            {
                lastViewedMessageIndex = startMessageIndex;
            }

            // A gap under 100 needs only the last page.
            if (lastMessageIndex - lastViewedMessageIndex < 100)
            {
                // синхронизируем последнюю страницу сообщений
                return await SyncLastMessagePage(conversationId, lastMessageIndex);
            }

            // Example: last 500 and viewed 200 request 300, then 400, then 500. At viewed 500 the
            // gap is 0, so the last page is fetched. Each step recurses with the requested index
            // as the new viewed index.
            var indexToRequest = lastViewedMessageIndex + 100;

            var operationResult = await _messagingApiService.GetMessages(conversationId, indexToRequest, MessagesPage);

            if (!operationResult.OperationSucceeded)
            {
                return false;
            }

            await SaveMessages(operationResult.Result);

            // A short page means no more messages follow, so paging ends with the last page.
            if (operationResult.Result.Count < MessagesPage)
            {
                return await SyncLastMessagePage(conversationId, lastMessageIndex);
            }

            return await SyncMessages(conversationId, lastMessageIndex, startMessageIndex, indexToRequest);
        }

        /// <summary>
        /// Синхронизирует последнюю страницу диалога
        /// </summary>
        /// <param name="conversationId">Id переписки</param>
        /// <param name="lastMessageIndex">Последний индекс переписки</param>
        private async Task<bool> SyncLastMessagePage(string conversationId, long lastMessageIndex)
        {
            // Requests MessagesPage messages at lastMessageIndex, in the same way as the paging
            // requests in SyncMessages.
            var operationResult = await _messagingApiService.GetMessages(conversationId, lastMessageIndex, MessagesPage);

            if (!operationResult.OperationSucceeded)
            {
                return false;
            }

            await SaveMessages(operationResult.Result);

            // Messages held across this conversation's pages go out in one notification, and the
            // list is emptied so the next conversation starts fresh.
            if (_holdMessages.Any())
            {
                _notificationHub.MessagesReceived(_holdMessages.Clone());

                _holdMessages.Clear();
            }

            return true;
        }

        private async Task SaveMessages(List<MessageDTO> messages)
        {
            // Сохраняем сообщения
            var updatedMessages = await _syncDataContextService
                .MessageEntitySyncService
                .InsertOrUpdate(messages.DtosToEntities());

            // The delivery report is sent before users are saved.
            NotifyServerAboutMessageDelivery(messages);

            await InsertUsersFromMessages(messages);

            var id = _openedConversationService.ConversationId;

            // Only messages from the conversation open on screen are held; the others are stored
            // without a notification.
            if (!string.IsNullOrEmpty(id))
            {
                _holdMessages.AddRange(updatedMessages.Where(x => x.ConversationId == id));
            }

            // Photo messages whose payload deserializes to PhotoPayloadDTO have their preload URIs
            // passed on; payloads that fail to deserialize are skipped.
            _preloadImageService.PreloadImages(updatedMessages.Where(x => x.MessageType == ContentType.PHOTO).Select(x => x.Payload.TryDeserializeString<PhotoPayloadDTO>()).Where(x => x != null).Select(x => x.Code.GetPreloadImageUri()).ToList());
        }

        private async Task SaveMessages(List<GetConversationResponseData> conversations)
        {
            // Flattens the embedded messages, skipping conversations whose list is null. When
            // there are none, nothing is written, announced or preloaded.
            var allMessages = conversations.Where(x => x.Messages != null).SelectMany(x => x.Messages);

            if (!allMessages.Any())
            {
                return;
            }

            var updatedMessages = await _syncDataContextService
                   .MessageEntitySyncService
                   .InsertOrUpdate(allMessages.DtosToEntities());

            await InsertUsersFromMessages(allMessages);

            foreach (var conversation in conversations)
            {
                // Delivery is reported per conversation, so each conversation gets at most one
                // report.
                NotifyServerAboutMessageDelivery(conversation.Messages);
            }

            var id = _openedConversationService.ConversationId;

            // Unlike the paging path, messages for the opened conversation are published here at
            // once rather than held.
            if (!string.IsNullOrEmpty(id))
            {
                // отправляем обновление списка для открытого чата
                _notificationHub.MessagesReceived(updatedMessages.Where(x => x.ConversationId == id));
            }

            _preloadImageService.PreloadImages(updatedMessages.Where(x => x.MessageType == ContentType.PHOTO).Select(x => x.Payload.TryDeserializeString<PhotoPayloadDTO>()).Where(x => x != null).Select(x => x.Code.GetPreloadImageUri()).ToList());
        }

        private void NotifyServerAboutMessageDelivery(IEnumerable<MessageDTO> messages)
        {
            if (messages.IsNullOrEmpty())
            {
                return;
            }

            // A message counts as foreign if it was not sent by the current profile, and every
            // SYSTEM message counts too, but only while its status is below DELIVERED. When
            // Profile is null, SenderId is compared with null.
            var allForeignMessages = messages.Where(x => (x.SenderId != _profileService.Profile?.Id || x.MessageType == Files.Enums.ContentType.SYSTEM) && x.Status < MessageStatus.DELIVERED);
            if (allForeignMessages.Any())
            {
                // Only the highest-index foreign message is reported, once per batch, and the
                // returned task is not awaited. Example: foreign indexes 7, 9 and 8 report the
                // message with index 9.
                var maxIndex = allForeignMessages.Max(x => x.Index);
                var maxMessage = allForeignMessages.FirstOrDefault(x => x.Index == maxIndex);

                var service = MvvmCross.Mvx.IoCProvider.Resolve<IMessageServerStatusService>();

                service.SendMessageDeliveredAsync(maxMessage?.Id);
            }
        }

        private async Task InsertUsersFromMessages(IEnumerable<MessageDTO> messages)
        {
            // One message per distinct SenderId is converted to a user entity, so repeated senders
            // produce a single insert or update.
            var onlyUniqUsers = messages.GroupBy(x => x.SenderId).Select(x => x.FirstOrDefault());

            await _syncDataContextService.UsersEntitySyncService.InsertOrUpdate(onlyUniqUsers.DtosToUserEntities());
        }

        private async Task SaveInterlocutors(List<GetConversationResponseData> conversations)
        {
            // Only PERSONAL conversations are handled here; users are created before local
            // conversations are merged.
            var personalConversations = conversations.Where(x => x.Type == ConversationType.PERSONAL);
            if (!personalConversations.Any())
            {
                return;
            }

            await _userCreatorService.CreateUsersIfNotExists(personalConversations.ToList());

            await _mergePersonalConversationsService.TryMergeLocalConversations(personalConversations.ToList());
        }

        private async Task<List<ConversationDiffView>> GetConversationDiff(int lastConversationIndex)
        {
            // Opens a short-lived context per call. The query runs in the database and returns at
            // most DefaultPageSize rows.
            using var context = _dataContextService.CreateContext();
            return await context
                .Conversations
                .Where(x => x.Index <= lastConversationIndex)
                .OrderByDescending(x => x.Index)
                .Take(AppSettings.DefaultPageSize)
                .Select(x => new ConversationDiffView
                {
                    Index = x.Index,
                    UpdateTime = x.UpdateTime
                })
                .ToListAsync().ConfigureAwait(false);
        }
    }
}
