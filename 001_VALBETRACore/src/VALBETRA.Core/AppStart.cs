/*
 * Chooses the first screen at launch from two flags on the authorization service. If the welcome
 * screen has not been viewed, it goes there. Otherwise, an unauthorized user goes to
 * authorization, and an authorized one starts remote-notification registration in the background
 * and opens the main screen with a reset flag.
 */
using System;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.Units.Authorization.Interfaces;

namespace VALBETRA.Core
{
    public class AppStart : MvxAppStart
    {
        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IAuthorizationService _authorizationService;

        public AppStart(IMvxNavigationService mvxNavigationService, IMvxApplication application, IAuthorizationService authorizationService) : base(application, mvxNavigationService)
        {
            _mvxNavigationService = mvxNavigationService;
            _authorizationService = authorizationService;
        }

        /// <summary>
        /// The welcome check comes first, so a user who never saw it is shown it even if already
        /// authorized.
        /// </summary>
        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            if (!_authorizationService.IsWelcomeViewed)
            {
                await _mvxNavigationService.Navigate<WelcomeScreenViewModel>();
            }
            else
            {
                if (!_authorizationService.IsAutorized)
                {
                    await _mvxNavigationService.Navigate<AuthorizationViewModel>();
                }
                else
                {
                    // Not awaited, so navigation to the main screen proceeds without waiting for
                    // push registration, and any exception it throws is not observed here.
                    Task.Run(() => MvvmCross.Mvx.IoCProvider.Resolve<PlatformAbstractions.IPushNotificationService>().RegisterAppForRemoteNotification());
                    // The bundle carries "ResetMainViewModel" as the string "true", not a bool, so
                    // the receiver must parse it as text.
                    await _mvxNavigationService.Navigate<MainViewModel>(new MvxBundle(new System.Collections.Generic.Dictionary<string, string> { { "ResetMainViewModel", "true" } }));
                }
            }
        }
    }
}
