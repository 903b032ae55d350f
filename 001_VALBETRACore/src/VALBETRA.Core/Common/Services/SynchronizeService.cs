/*
 * Runs a full sync of conversations, publications, notifications and meetings, with all four in
 * parallel. The loading state service is told when the sync starts and when it ends, whether the
 * sync succeeds or fails. Once SubscribeSocketReconnect has run, the service watches the hub's
 * socket status. A Disconnected or ReconnectFailed status marks the connection as lost. The next
 * Connected status starts another full sync and logs any exception from it as a warning. A
 * Connected status with no earlier loss does nothing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Brings the device's data up to date with the server: conversations, publications, notifications and meetings,
    /// on resume and again each time the web socket connects after it was lost.
    /// </summary>
    public class SynchronizeService : ISynchronizeService
    {
        private readonly INotificationHubService _notificationHubService;
        private readonly ILoadingStateService _loadingStateService;
        private readonly IConnectivityService _connectivityService;
        private readonly IConversationSyncService _conversationSyncService;
        private readonly IPublicationLoadService _publicationLoadService;
        private readonly INotificationOperationService _notificationOperationService;
        private readonly IMeetingSyncService _meetingSyncService;
        private readonly ILogger<SynchronizeService> _logger;
        /// <summary>
        /// Keeps repeated subscribe calls from attaching the handler more than once.
        /// </summary>
        private bool _isSubscribed;
        /// <summary>
        /// Set by a lost connection and cleared by the Connected status that triggers the resync.
        /// </summary>
        private bool _wasDisconnected;

        public SynchronizeService(
            INotificationHubService notificationHubService,
            ILoadingStateService loadingStateService,
            IConnectivityService connectivityService,
            IConversationSyncService conversationSyncService,
            IPublicationLoadService publicationLoadService,
            INotificationOperationService notificationOperationService,
            IMeetingSyncService meetingSyncService,
            ILogger<SynchronizeService> logger)
        {
            _notificationHubService = notificationHubService;
            _loadingStateService = loadingStateService;
            _connectivityService = connectivityService;
            _conversationSyncService = conversationSyncService;
            _publicationLoadService = publicationLoadService;
            _notificationOperationService = notificationOperationService;
            _meetingSyncService = meetingSyncService;
            _logger = logger;
        }

        public void SubscribeSocketReconnect()
        {
            // A second subscribe call while already subscribed returns here and does not reset
            // _wasDisconnected.
            if (_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;
            // Starts with no recorded loss, so the first Connected status after subscribing does
            // not trigger a sync.
            _wasDisconnected = false;
            _notificationHubService.OnSocketChanged += SocketChanged;
        }

        public void UnsubscribeSocketReconnect()
        {
            _isSubscribed = false;
            // Removing a handler that is not attached has no effect, so calling this twice is
            // harmless.
            _notificationHubService.OnSocketChanged -= SocketChanged;
        }

        public async Task SynchronizeDevice()
        {
            // When offline, every view starts in WaitingForNetwork instead of Loading.
            _loadingStateService.StartFullSync(_connectivityService.IsConnected);
            try
            {
                // All four syncs run at once, and WhenAll waits for every one of them even if one
                // fails. It then rethrows the first exception to the caller.
                await Task.WhenAll(
                    _conversationSyncService.SyncConversations(),
                    _publicationLoadService.SyncPublications(),
                    _notificationOperationService.SyncNotifications(),
                    _meetingSyncService.SyncMeetings());
            }
            finally
            {
                // Runs even when a sync throws, so views left in Loading or WaitingForNetwork
                // still become Loaded.
                _loadingStateService.EndFullSync();
            }
        }

        /// <summary>
        /// async void as an event handler, so exceptions from the sync are caught and logged inside
        /// it and never reach the hub.
        /// </summary>
        private async void SocketChanged(object sender, SocketStatus status)
        {
            if (status == SocketStatus.Disconnected || status == SocketStatus.ReconnectFailed)
            {
                _wasDisconnected = true;
                return;
            }

            // For example, the sequence Disconnected, ReconnectFailed, Connected runs one sync; a
            // following Connected runs none, because the flag was cleared.
            if (status == SocketStatus.Connected && _wasDisconnected)
            {
                _wasDisconnected = false;
                try
                {
                    await SynchronizeDevice();
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, nameof(SocketChanged));
                }
            }
        }
    }
}
