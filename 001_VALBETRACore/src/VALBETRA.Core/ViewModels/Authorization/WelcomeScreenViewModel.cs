/*
 * Shows the welcome screen and moves on to authorization, first marking on the authorization
 * service that the welcome screen has been seen.
 */
using System.Threading.Tasks;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class WelcomeScreenViewModel : BaseViewModel
    {
        #region Fields
        private readonly IAuthorizationService _authorizationService;
        #endregion

        #region Properties
        public IMvxAsyncCommand OpenAuthorizationCommand { get; }
        #endregion

        #region Constructors
        public WelcomeScreenViewModel(IAuthorizationService authorizationService)
        {
            _authorizationService = authorizationService;
            OpenAuthorizationCommand = ServerCommandWrapperService.GetParallelCommand(OpenAuthorization);
        }
        #endregion

        #region Command handlers
        private async Task OpenAuthorization()
        {
            // The flag is set before navigation starts, so it stays set even if navigation throws.
            _authorizationService.IsWelcomeViewed = true;
            await NavigationService.Navigate<AuthorizationViewModel>();
        }
        #endregion
    }
}
