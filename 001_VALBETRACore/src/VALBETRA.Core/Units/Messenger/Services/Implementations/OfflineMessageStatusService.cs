/*
 * Keeps a persisted queue of message status updates that could not be sent, with at most one entry
 * per conversation, and retries them later. The constructor loads the list from settings under the
 * OfflineMessageStatuses name, and each change is written back through the property setter. That
 * is why the code assigns the property to itself after changing the list in place.
 * AddMessageStatusToOffline records or advances an entry, UploadOfflineMessageStatuses sends the
 * entries and drops those that succeed, and ClearOfflineMessageStatuses empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Extensions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using MvvmCross;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class OfflineMessageStatusService : IOfflineMessageStatusService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IMessagingApiService _messagingApiService;
        /// <summary>
        /// In-memory copy of the queue. Reading it through the property does not persist anything;
        /// changes reach settings only when the setter runs.
        /// </summary>
        private List<OfflineMessageStatus> _offlineMessageStatuses;

        public OfflineMessageStatusService(ISettingsBaseService settingsBaseService, IMessagingApiService messagingApiService)
        {
            _settingsBaseService = settingsBaseService;
            _messagingApiService = messagingApiService;

            // Starts as an empty list when settings hold nothing under this name.
            _offlineMessageStatuses = _settingsBaseService.Get<List<OfflineMessageStatus>>(new List<OfflineMessageStatus>(), nameof(OfflineMessageStatuses));
        }

        private List<OfflineMessageStatus> OfflineMessageStatuses
        {
            get => _offlineMessageStatuses;
            set
            {
                _offlineMessageStatuses = value;

                _settingsBaseService.Set(value);
            }
        }

        /// <summary>
        /// Ignores calls with no conversation, no message ID or a non-positive index. An existing
        /// entry for the conversation is replaced only by a higher index. With a stored index of
        /// 40, a call with 45 overwrites it, while a call with 38 or 40 is ignored, so only the
        /// furthest status per conversation is kept.
        /// </summary>
        public void AddMessageStatusToOffline(string conversationId, long messageIndex, string messageId, MessageStatus status)
        {
            if (string.IsNullOrEmpty(conversationId) || string.IsNullOrEmpty(messageId) || messageIndex <= 0)
            {
                return;
            }

            var messageStatus = OfflineMessageStatuses.FirstOrDefault(x => x.ConversationId == conversationId);

            if (messageStatus == null)
            {
                OfflineMessageStatuses.Add(new OfflineMessageStatus
                {
                    ConversationId = conversationId,
                    MessageId = messageId,
                    MessageIndex = messageIndex,
                    Status = status
                });

                // The self-assignment runs the setter, so the changed list is persisted.
                OfflineMessageStatuses = OfflineMessageStatuses;
            }
            else if (messageStatus.MessageIndex < messageIndex)
            {
                messageStatus.MessageIndex = messageIndex;
                messageStatus.MessageId = messageId;
                messageStatus.Status = status;

                OfflineMessageStatuses = OfflineMessageStatuses;
            }
        }

        /// <summary>
        /// Sends the entries one at a time in list order, and entries whose call fails stay queued
        /// for the next run. The method returns true even when some entries fail. It returns false
        /// only when an exception escapes, after logging it.
        /// </summary>
        public async Task<bool> UploadOfflineMessageStatuses()
        {
            try
            {
                if (OfflineMessageStatuses.Count == 0)
                {
                    return true;
                }

                var itemToRemove = new List<OfflineMessageStatus>();

                foreach (var messageStatus in OfflineMessageStatuses)
                {
                    var result = await _messagingApiService.UpdateMessageStatus(messageStatus.MessageId, messageStatus.Status);

                    if (result.OperationSucceeded)
                    {
                        itemToRemove.Add(messageStatus);
                    }
                }

                // Removes entries by conversation ID after the loop, because the list cannot be
                // changed while it is being enumerated. With one entry per conversation, this
                // drops the entries that were sent successfully.
                OfflineMessageStatuses.RemoveAll(x => itemToRemove.Select(y => y.ConversationId).Contains(x.ConversationId));

                OfflineMessageStatuses = OfflineMessageStatuses;

                return true;
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger<OfflineMessageStatusService>>()
                    .Log(LogLevel.Error, e, nameof(UploadOfflineMessageStatuses));

                return false;
            }
        }

        /// <summary>
        /// Assigning a fresh list through the property also persists the empty queue.
        /// </summary>
        public void ClearOfflineMessageStatuses() => OfflineMessageStatuses = new List<OfflineMessageStatus>();
    }
}
