/*
 * Collects the password for the phone number passed in from the previous step, then either logs in
 * or starts password recovery through a confirmation call or code. Prepare must run first. It
 * deserializes the authorization parameter and derives the input masks, the full phone number and
 * which confirmation channels are offered. CheckPasswordCommand checks the length locally and
 * calls the authentication service. It then routes to a dynamic-link association screen or to the
 * main screen. ForgotPasswordCommand requests an IVR call or an SMS code and passes the same
 * parameter on to the matching screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using Extend;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using static MvvmCross.Mvx;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.SearchAddress;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class InputPasswordViewModel : ErrorViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IHandleAddressFromDynamicLinkService _handleAddressFromDynamicLinkService;
        /// <summary>
        /// Set in Prepare and reused by ForgotPassword, which forwards it unchanged to the IVR or
        /// SMS screen.
        /// </summary>
        private AuthorizationViewModelParameter _viewModelParameter;
        
        private string _password;
        private bool _validPassword;

        public InputPasswordViewModel
            (IAuthenticationService authenticationService, IHandleAddressFromDynamicLinkService handleAddressFromDynamicLinkService)
        {
            _authenticationService = authenticationService;
            _handleAddressFromDynamicLinkService = handleAddressFromDynamicLinkService;
            
            CheckPasswordCommand =
                ServerCommandWrapperService.GetWithBusyCommand(CheckPassword);
            
            ForgotPasswordCommand =
                ServerCommandWrapperService.GetParallelCommand(ForgotPassword);
        }
        
        /// <summary>
        /// Both masks are built in Prepare as the country code, a space, and that platform's number
        /// mask.
        /// </summary>
        public string IosMask { get; set; }
        public string AndroidMask { get; set; }
        public string FullPhoneNumber { get; set; }
        
        /// <summary>
        /// CanRequestSms and CanRequestIvr are set in Prepare from the parameter's confirmation
        /// types. When both are true, IVR wins both in the action text and in ForgotPassword.
        /// </summary>
        public bool CanRequestSms { get; set; }
        
        public bool CanRequestIvr { get; set; }
        
        /// <summary>
        /// Stays null when neither SMS nor IVR is available.
        /// </summary>
        public string ForgotPasswordActionString { get; set; }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                // Any edit clears the shown error, so an old message does not stay up while the
                // user types.
                ResetError();
                // A null value gives a null length, and null >= 6 is false. "abc12" (5 chars)
                // gives false and "abc123" (6 chars) gives true.
                ValidPassword = value?.Length >= 6;
            }
        }
        
        public bool ValidPassword
        {
            get => _validPassword;
            set => SetProperty(ref _validPassword, value);
        }
        
        public ICommand CheckPasswordCommand { get; }
        
        public ICommand ForgotPasswordCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            
            // Every later step in Prepare reads this parameter, so it has to deserialize with
            // CountryInfo, PhoneNumber and AvailableConfirmationTypes present.
            _viewModelParameter = parameter.Deserialize<AuthorizationViewModelParameter>();
            
            IosMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.IosNumberMask;
            AndroidMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.AndroidNumberMask;
            CanRequestSms = _viewModelParameter.AvailableConfirmationTypes.Contains(ConfirmationType.SMS);
            CanRequestIvr = _viewModelParameter.AvailableConfirmationTypes.Contains(ConfirmationType.IVR);

            // This same number is what Login and GetConfirmationCode receive.
            FullPhoneNumber = _viewModelParameter.PhoneNumber.FullAuthorizationPhoneNumber(_viewModelParameter.CountryInfo);

            // IVR is checked first, so it takes precedence over SMS when both are offered.
            if (CanRequestIvr)
            {
                ForgotPasswordActionString = Translator.GetText("Authorization.Request.Ivr");
            }
            else if (CanRequestSms)
            {
                ForgotPasswordActionString = Translator.GetText("Authorization.Request.Sms");
            }
        }

        private async Task CheckPassword()
        {
            // Short passwords are rejected here without a server call.
            if (!ValidPassword)
            {
                LogWarning(nameof(CheckPassword), $"Password length invalid");
                SetError(GetText("PasswordTooShortString"));
                return;
            }

            LogWarning(nameof(CheckPassword), $"Login, Phone number = {FullPhoneNumber}");
            var result = await _authenticationService.Login(FullPhoneNumber, Password);

            if (!result.OperationSucceeded)
            {
                LogWarning(nameof(CheckPassword), $"Login OperationSucceeded = false, Error = {result.Result}");
                // An empty error key ends the command silently, with no message shown.
                if (result.Result.IsNullOrEmpty())
                {
                    return;
                }
                // These two keys are shown inline through SetError. Any other key is shown as an
                // alert looked up from resources.
                if (result.Result.Equals("too_short_password") || result.Result.Equals("bad_credentials"))
                {
                    SetError(result.Result);
                    return;
                }
                
                await AsyncAlertFromResources(result.Result);
                return;
            }

            // A pending association id from the dynamic-link service sends the user to that
            // association instead of the main screen. Push registration is not started on that
            // path.
            if (!_handleAddressFromDynamicLinkService.TempSavedAssociationId.IsEmpty())
            {
                LogWarning(nameof(CheckPassword),
                    $"Login HandleAddressFromDynamicLink, AssociationId = {_handleAddressFromDynamicLinkService.TempSavedAssociationId}");
                await NavigationService.Navigate<FoundAssociationFromDynamicLinkViewModel,
                    ViewModelParameter>(new ViewModelParameter(new FoundAssociationFromDynamicLinkViewModelParameter
                    {
                        AssociationId = _handleAddressFromDynamicLinkService.TempSavedAssociationId,
                        AddPropertyNavigationType = AddPropertyNavigationType.Authorization
                    }));
                return;
            }
            // Push registration runs on a worker thread and is not awaited, so navigation to the
            // main screen does not wait for it.
            Task.Run(() =>
                        IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());

            await NavigationService.Navigate<MainViewModel>();
        }
        
        private async Task ForgotPassword()
        {
            LogWarning(nameof(ForgotPassword), $"CanRequestIvr = {CanRequestIvr}, CanRequestSms = {CanRequestSms}");

            // Uses the same precedence as Prepare: IVR if offered, else SMS. With neither offered
            // the command does nothing.
            if (CanRequestIvr)
            {
                LogWarning(nameof(ForgotPassword), 
                    $"GetConfirmationCode, ConfirmationType = {ConfirmationType.IVR}, PhoneNumber = {FullPhoneNumber}");
                var result = await _authenticationService.GetConfirmationCode(ConfirmationType.IVR, FullPhoneNumber);
                // On failure the user stays on this screen, because navigation happens only after
                // the code request succeeds.
                if (!result.OperationSucceeded)
                {
                    LogWarning(nameof(ForgotPassword), 
                        $"GetConfirmationCode, ConfirmationType = {ConfirmationType.IVR}, PhoneNumber = {FullPhoneNumber}, Error = {result.Result}");
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
                
                await NavigationService.  Navigate<IvrAuthorizationViewModel, ViewModelParameter>(
                    new ViewModelParameter(_viewModelParameter));
            }
            else if (CanRequestSms)
            {
                LogWarning(nameof(ForgotPassword), 
                    $"GetConfirmationCode, ConfirmationType = {ConfirmationType.SMS}, PhoneNumber = {FullPhoneNumber}");
                var result = await _authenticationService.GetConfirmationCode(ConfirmationType.SMS, FullPhoneNumber);
                if (!result.OperationSucceeded)
                {
                    LogWarning(nameof(ForgotPassword), 
                        $"GetConfirmationCode, ConfirmationType = {ConfirmationType.SMS}, PhoneNumber = {FullPhoneNumber}, Error = {result.Result}");
                    await AsyncAlertFromResources(result.Result);
                    return;
                }

                await NavigationService.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(
                    new ViewModelParameter(_viewModelParameter));
            }
        }
    }
}
