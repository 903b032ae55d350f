/*
 * Pushes read and delivered statuses for messages to the server and applies the server's reply to
 * local storage. A read receipt updates local state first. If its API call fails, it is queued in
 * the offline status service for a later upload. A failed delivered receipt is dropped.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class MessageServerStatusService : IMessageServerStatusService
    {
        private readonly IMessagingApiService _messagingApiService;
        private readonly IMessageLocalStatusService _messageLocalStatusService;
        private readonly IOfflineMessageStatusService _offlineMessageStatusService;

        public MessageServerStatusService(
            IMessagingApiService messagingApiService,
            IMessageLocalStatusService messageLocalStatusService,
            IOfflineMessageStatusService offlineMessageStatusService
        )
        {
            _messagingApiService = messagingApiService;
            _messageLocalStatusService = messageLocalStatusService;
            _offlineMessageStatusService = offlineMessageStatusService;
        }

        /// <summary>
        /// conversationId is checked before anything else. The local read state is updated before
        /// the network call, so the read is recorded even when the server cannot be reached. On
        /// failure the status is queued with its conversation and index; on success the status the
        /// server returns is applied locally.
        /// </summary>
        public async Task SendMessageReadAsync(string conversationId, long messageIndex, string messageId)
        {
            Common.Services.ConditionService.CheckIfNotNull(conversationId);

            await _messageLocalStatusService.LocalUpdateReadMessages(conversationId, messageIndex);

            var result = await _messagingApiService.UpdateMessageStatus(messageId, MessageStatus.VIEWED);

            if (!result.OperationSucceeded)
            {
                _offlineMessageStatusService.AddMessageStatusToOffline(conversationId, messageIndex, messageId, MessageStatus.VIEWED);
            }
            else
            {
                await _messageLocalStatusService.UpdateMessageStatusAsync(result.Result);
            }
        }

        /// <summary>
        /// A null or empty ID returns without a call. Unlike SendMessageReadAsync, a failure here
        /// is not queued for retry.
        /// </summary>
        public async Task SendMessageDeliveredAsync(string messageId)
        {
            if (string.IsNullOrEmpty(messageId))
            {
                return;
            }

            var result = await _messagingApiService.UpdateMessageStatus(messageId, MessageStatus.DELIVERED);

            if (!result.OperationSucceeded)
            {
                return;
            }

            await _messageLocalStatusService.UpdateMessageStatusAsync(result.Result);
        }
    }
}
