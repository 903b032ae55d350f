/*
 * Backs the signed-in main screen with two badge values: the unread message count and whether
 * there are new notifications. Initialize seeds both, turns on the auto-logout subscription, logs
 * in (and resumes only when login succeeds), then syncs the profile. From then on, two static
 * NotificationHubService events push updates into the same properties. OnDestroy detaches the
 * handlers that the constructor attached.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels
{
    /// <summary>
    /// The signed-in main screen: holds the tabs (associations, messenger, publications, notifications, profile)
    /// and the badges of unread messages and new notifications.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        #region -- Tab indexes --

        /// <summary>
        /// These are tab positions, so a value such as StartIndex can be compared against them to
        /// open a specific tab.
        /// </summary>
        public const int ChatsFragment = 1;
        public const int NotificationsFragment = 3;
        public const int ProfileFragment = 4;

        /// <summary>
        /// Tab that the main screen opens on
        /// </summary>
        public static int StartIndex { get; set; }

        #endregion

        private readonly IUnreadMessageService _unreadMessageService;
        private readonly INotificationStorageService _notificationStorageService;
        private readonly IApplicationTokenCoreService _applicationTokenCoreService;
        private readonly ILogOutService _logOutService;
        private readonly IProfileService _profileService;

        private long _unreadMessageCount;
        private bool _hasNewNotifications;

        public MainViewModel(IUnreadMessageService unreadMessageService,
            INotificationStorageService notificationStorageService,
            IApplicationTokenCoreService applicationTokenCoreService,
            ILogOutService logOutService,
            IProfileService profileService)
        {
            _unreadMessageService = unreadMessageService;
            _notificationStorageService = notificationStorageService;
            _applicationTokenCoreService = applicationTokenCoreService;
            _logOutService = logOutService;
            _profileService = profileService;

            // These are static events, so the handlers are detached in OnDestroy; otherwise the
            // hub would keep calling into, and holding on to, this instance after the screen is
            // gone.
            NotificationHubService.OnCountChanged += UnreadMessageCountChanged;
            NotificationHubService.OnUnreadNotificationsChanged += UnreadNotificationsChanged;
        }

        public long UnreadMessageCount
        {
            get => _unreadMessageCount;
            set => SetProperty(ref _unreadMessageCount, value);
        }

        public bool HasNewNotifications
        {
            get => _hasNewNotifications;
            set => SetProperty(ref _hasNewNotifications, value);
        }

        /// <summary>
        /// The user is signed in from here on: starts the session and watches for its end
        /// </summary>
        public override async Task Initialize()
        {
            _logOutService.SubscribeAutoLogout();
            // The stored flag is read before any await, so the notification badge is correct even
            // while the network calls below are still running.
            HasNewNotifications = _notificationStorageService.HasNewNotifications;

            // Resume runs only when Login returns true, and SyncProfile runs either way.
            if (await _applicationTokenCoreService.Login())
                await _applicationTokenCoreService.Resume();
            await _profileService.SyncProfile();
            // This is the initial unread count. Later changes arrive through
            // UnreadMessageCountChanged, which may overwrite it at any time, including before this
            // await completes.
            UnreadMessageCount = await _unreadMessageService.GetCountAsync();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // These remove the same handler instances that the constructor added. After this,
            // badge events no longer reach this view model.
            NotificationHubService.OnCountChanged -= UnreadMessageCountChanged;
            NotificationHubService.OnUnreadNotificationsChanged -= UnreadNotificationsChanged;
        }

        private void UnreadMessageCountChanged(object sender, long unread)
        {
            UnreadMessageCount = unread;
        }

        private void UnreadNotificationsChanged(object sender, bool value)
        {
            HasNewNotifications = value;
        }
    }
}
