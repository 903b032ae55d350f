/*
 * Ends the user's session. Logout clears per-user state in the profile, authorization, address,
 * session, token, notification, publication and task-filter services, and flags a conversation
 * check. It then unregisters the device from push notifications and runs the application-token
 * sign-out and the local database removal concurrently. After both finish, it navigates to the
 * authorization screen. SubscribeAutoLogout attaches a handler to the notification hub's
 * OnAutoLogout event, so that a logout raised by the hub shows an alert and then runs the same
 * Logout. The _isSubscribed flag keeps the handler attached at most once and detaches it before a
 * logout proceeds.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;

namespace VALBETRA.Core.Units.Authorization.Implementation
{
    public class LogOutService : ILogOutService
    {
        private readonly IAuthorizationService _authorizationService;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IApplicationTokenCoreService _applicationTokenCoreService;
        private readonly ISessionService _sessionService;
        private readonly ITokenService _tokenService;
        private readonly IProfileService _profileService;
        private readonly INotificationHubService _notificationHubService;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IDataContextService _dataContext;
        private readonly INotificationStorageService _notificationStorageService;
        private readonly IApplicationUpdateService _applicationUpdateService;
        private readonly IConversationSyncService _conversationSyncService;
        private readonly IPublicationStorageService _publicationStorageService;
        private readonly IPublicationFilterService _publicationFilterService;
        private readonly ICustomerTasksFilterService _customerTasksFilterService;
        private readonly IUserAddressService _userAddressService;

        /// <summary>
        /// True while AutoLogout is attached to OnAutoLogout. Logout, SubscribeAutoLogout and
        /// AutoLogout all check it, so every += is matched by at most one -=.
        /// </summary>
        private bool _isSubscribed;

        public LogOutService(
            IAuthorizationService authorizationService,
            IPushNotificationService pushNotificationService,
            IApplicationTokenCoreService applicationTokenCoreService,
            ISessionService sessionService,
            ITokenService tokenService,
            IProfileService profileService,
            INotificationHubService notificationHubService,
            IUserInteractionService userInteractionService,
            IDataContextService dataContext,
            INotificationStorageService notificationStorageService,
            IApplicationUpdateService applicationUpdateService,
            IConversationSyncService conversationSyncService,
            IPublicationStorageService publicationStorageService,
            IPublicationFilterService publicationFilterService,
            ICustomerTasksFilterService customerTasksFilterService,
            IUserAddressService userAddressService)
        {
            _authorizationService = authorizationService;
            _pushNotificationService = pushNotificationService;
            _applicationTokenCoreService = applicationTokenCoreService;
            _sessionService = sessionService;
            _tokenService = tokenService;
            _profileService = profileService;
            _notificationHubService = notificationHubService;
            _userInteractionService = userInteractionService;
            _userAddressService = userAddressService;
            _dataContext = dataContext;
            _notificationStorageService = notificationStorageService;
            _applicationUpdateService = applicationUpdateService;
            _conversationSyncService = conversationSyncService;
            _publicationStorageService = publicationStorageService;
            _publicationFilterService = publicationFilterService;
            _customerTasksFilterService = customerTasksFilterService;
        }

        public async Task Logout()
        {
            // Detaching first means an OnAutoLogout event raised during the clean-up below returns
            // early in AutoLogout instead of starting a second Logout.
            if (_isSubscribed)
            {
                _notificationHubService.OnAutoLogout -= AutoLogout;
                _isSubscribed = false;
            }

            _profileService.LogOut();
            _authorizationService.LogOut();
            _userAddressService.LogOut();
            _sessionService.Reset();
            _tokenService.Clean();
            _notificationStorageService.ClearNotifications();

            // Sets a flag for a later conversation check instead of clearing conversation data
            // here.
            _conversationSyncService.NeedConversationsCheck = true;
            _publicationStorageService.Clear();
            _publicationFilterService.Clear();
            _customerTasksFilterService.Clear();

            _pushNotificationService.UnregisterDevice();

            // The token sign-out and the database removal run concurrently. If either throws, the
            // exception surfaces from this await and the navigation below is skipped.
            await Task.WhenAll(
                    _applicationTokenCoreService.LogOut(),
                    _dataContext.DestroyDbAsync()
                );

            // Resolved from the container at call time instead of being injected through the
            // constructor.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AuthorizationViewModel>();
        }

        /// <summary>
        /// Repeated calls attach the handler only once, until Logout or AutoLogout detaches it
        /// again.
        /// </summary>
        public void SubscribeAutoLogout()
        {
            if (_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;

            _notificationHubService.OnAutoLogout += AutoLogout;
        }

        /// <summary>
        /// This handler is async void because it is an event handler, so the raiser gets no Task to
        /// observe. Only a failure of the alert is caught here; an exception from Logout is not.
        /// </summary>
        private async void AutoLogout(object sender, EventArgs e)
        {
            if (!_isSubscribed)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<ILogger<LogOutService>>().Log(LogLevel.Information, "AutoLogout");

            // Unsubscribing before the alert means further events raised while the alert is open
            // return early at the check above.
            _isSubscribed = false;
            _notificationHubService.OnAutoLogout -= AutoLogout;

            // If the alert throws, the exception is logged as a warning and logout still goes
            // ahead.
            try
            {
                await _userInteractionService.AlertAsync(Translator.GetText("AuthorizationErrorPlsRelogin"), Translator.GetText("Attention"), "OK");
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger<LogOutService>>().Log(LogLevel.Warning, ex, "AutoLogout");
            }

            // _isSubscribed is already false at this point, so Logout skips its own unsubscribe
            // step.
            await Logout();
        }
    }
}
