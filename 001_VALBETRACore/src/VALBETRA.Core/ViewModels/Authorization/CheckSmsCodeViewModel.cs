/*
 * Drives the screen where the user enters the confirmation code sent to their phone, then either
 * logs in or goes on to registration. Prepare must run first: it unpacks the navigation parameter
 * into the masks, the full phone number, the resend timer and whether voice (IVR) confirmation is
 * allowed, and the other methods read that state. Typing a well-formed code into Code runs
 * RegistrationCommand, which calls the authentication service and then navigates onward. The
 * authorization socket is opened on Initialize, after a successful SMS resend and when the app
 * returns to the foreground. A failed-SMS notification falls back to an IVR request when one is
 * allowed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Extend;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.SearchAddress;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class CheckSmsCodeViewModel : BaseTimerViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Consulted after a successful login: a saved association id from it sends the user to
        /// that association instead of the main screen.
        /// </summary>
        private readonly IHandleAddressFromDynamicLinkService _handleAddressFromDynamicLinkService;

        /// <summary>
        /// Opened on Initialize, after a successful SMS resend and whenever a state message says
        /// the app is back in the foreground.
        /// </summary>
        private readonly IAuthorizationSocketAdapterService _authorizationSocketAdapterService;

        private string _code;

        /// <summary>
        /// Set in Prepare and read by Registration and RequestIvr, so both depend on Prepare having
        /// run first.
        /// </summary>
        private AuthorizationViewModelParameter _viewModelParameter;

        public CheckSmsCodeViewModel(IAuthenticationService authenticationService,
            IHandleAddressFromDynamicLinkService handleAddressFromDynamicLinkService,
            IAuthorizationSocketAdapterService authorizationSocketAdapterService)
        {
            _authenticationService = authenticationService;
            _handleAddressFromDynamicLinkService = handleAddressFromDynamicLinkService;
            _authorizationSocketAdapterService = authorizationSocketAdapterService;

            // Paired with the removal in OnDestroy; while subscribed, the event holds a reference
            // to this view model.
            NotificationHubService.OnSendSmsFailed += SendSmsFailed;

            RegistrationCommand = ServerCommandWrapperService.GetWithBusyCommand(Registration);
            RequestSmsCommand = ServerCommandWrapperService.GetParallelCommand(RequestSms);
            RequestIvrCommand = ServerCommandWrapperService.GetParallelCommand(RequestIvr);

            // Reopens the socket when a state message reports the app is not in the background; a
            // move to the background does nothing, because SwitchSocketConnection ignores false.
            Subscriptions.Add(Messenger.Subscribe<ChangeStateAppMessages>(
                async msg => { await SwitchSocketConnection(!msg.InBackground); }));
        }

        /// <summary>
        /// Handles the hub's report that the SMS could not be sent: it switches to a voice-call
        /// code when IVR is allowed, and otherwise shows the localized failure alert.
        /// </summary>
        private void SendSmsFailed(object sender, EventArgs e)
        {
            ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(SendSmsFailed)}");
                if (CanRequestIvr)
                {
                    Logger.Log(LogLevel.Information,
                        $"View model: {GetType()}. Method: {nameof(SendSmsFailed)} Request IVR");
                    await RequestIvr();
                }
                else
                {
                    await AsyncAlertFromResources("Authorization.SendSmsFailed", "");
                }
            });
        }


        /// <summary>
        /// Set in Prepare from the parameter's available confirmation types; it picks the timer
        /// text and gates both IVR paths.
        /// </summary>
        public bool CanRequestIvr { get; set; }

        public string IosMask { get; set; }

        public string AndroidMask { get; set; }

        public string FullPhoneNumber { get; set; }

        /// <summary>
        /// Each assignment clears the shown error, and a value that passes IsSmsCodeValid runs
        /// RegistrationCommand at once, so the user never has to press a button.
        /// </summary>
        public string Code
        {
            get => _code;
            set
            {
                SetProperty(ref _code, value);
                ResetError();

                if (value.IsSmsCodeValid())
                    RegistrationCommand?.Execute(null);
            }
        }

        public ICommand RegistrationCommand { get; }

        public ICommand RequestSmsCommand { get; }

        public ICommand RequestCallCommand { get; }

        public ICommand RequestIvrCommand { get; }

        /// <summary>
        /// Opens the authorization socket when the screen starts.
        /// </summary>
        public override async Task Initialize()
        {
            await _authorizationSocketAdapterService.OpenAsync();
        }

        /// <summary>
        /// Fills every field the rest of the class reads, all taken from the deserialized
        /// AuthorizationViewModelParameter.
        /// </summary>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            _viewModelParameter = parameter.Deserialize<AuthorizationViewModelParameter>();

            // Each mask is the country code, a single space, then the platform-specific number
            // mask from CountryInfo.
            IosMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.IosNumberMask;
            AndroidMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.AndroidNumberMask;
            FullPhoneNumber = _viewModelParameter.PhoneNumber.FullAuthorizationPhoneNumber(_viewModelParameter.CountryInfo);
            // The resend countdown starts from the parameter's NextConfirmationAfter value.
            TimerSeconds = _viewModelParameter.NextConfirmationAfter;
            CanRequestIvr = _viewModelParameter.AvailableConfirmationTypes.Contains(ConfirmationType.IVR);
            // The timer text mentions IVR only when that confirmation type is available.
            if (CanRequestIvr)
                TimerTextTemplate = GetText("Authorization.CheckSms.ResendSmsWithIvrTimer");
            else
                TimerTextTemplate = GetText("Authorization.CheckSms.ResendSmsTimer");
            // Called after TimerSeconds and TimerTextTemplate are assigned; RequestSms calls it
            // again after a successful resend.
            SetupTimer();
        }

        /// <summary>
        /// Finishes the code step on one of two paths chosen by IsAuthorization: an existing user
        /// logs in, while a new user has the code checked and moves on to registration.
        /// </summary>
        async Task Registration()
        {
            // Checked again because the command can also run without going through the Code
            // setter.
            if (!Code.IsSmsCodeValid())
            {
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(Registration)}. IsSmsCodeValid = false");
                SetError(GetText("InvalidCodeString"));
                return;
            }

            if (_viewModelParameter.IsAuthorization)
            {
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(Registration)}. Login, Full Phone Number = {FullPhoneNumber}");
                TryResult<string> loginResult =
                    await _authenticationService.Login(FullPhoneNumber, null, Code, null, null);

                // A failed login with an empty Result ends silently; any other Result is shown as
                // an alert.
                if (!loginResult.OperationSucceeded)
                {
                    if (loginResult.Result.IsNullOrEmpty())
                    {
                        return;
                    }

                    Logger.Log(LogLevel.Information,
                        $"View model: {GetType()}. Method: {nameof(Registration)}. Login, OperationSucceeded = false, Error = {loginResult.Result}");
                    await AsyncAlertFromResources(loginResult.Result, "");
                    return;
                }

                // After login, a pending association id from a dynamic link takes precedence: the
                // user goes to that association, and the push registration and main-screen
                // navigation below are skipped.
                if (!_handleAddressFromDynamicLinkService.TempSavedAssociationId.IsEmpty())
                {
                    Logger.Log(LogLevel.Information,
                        $"View model: {GetType()}. Method: {nameof(Registration)}. HandleAddressFromDynamicLinkService,AssociationId = {_handleAddressFromDynamicLinkService.TempSavedAssociationId}");
                    await NavigationService.Navigate<FoundAssociationFromDynamicLinkViewModel, ViewModelParameter>(
                        new ViewModelParameter(new FoundAssociationFromDynamicLinkViewModelParameter()
                        {
                            AssociationId = _handleAddressFromDynamicLinkService.TempSavedAssociationId,
                            AddPropertyNavigationType = AddPropertyNavigationType.Authorization
                        }));
                    return;
                }

                #pragma warning disable 4014
                // Push registration runs in the background and is not awaited, so navigation to
                // the main screen does not wait for it.
                Task.Run(() => { return Mvx.IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification(); });
                #pragma warning restore 4014

                await NavigationService.Navigate<MainViewModel>();
                return;
            }

            Logger.Log(LogLevel.Information,
                $"View model: {GetType()}. Method: {nameof(Registration)}. CheckConfirmationCodeCode, Full Phone Number = {FullPhoneNumber}");
            TryApiResult<CheckSmsCodeResponse> checkSmsCodeResult =
                await _authenticationService.CheckConfirmationCodeCode(FullPhoneNumber, Code);

            if (!checkSmsCodeResult.OperationSucceeded)
            {
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(Registration)}. CheckConfirmationCodeCode, OperationSucceeded = false, Error = {checkSmsCodeResult.ErrorKey}");
                // Only the "invalid_confirmation_code" key is shown as an inline error on the
                // field; every other error key becomes an alert.
                if (checkSmsCodeResult.ErrorKey.Equals("invalid_confirmation_code"))
                    SetError(checkSmsCodeResult.ErrorKey);
                else
                    await AsyncAlertFromResources(checkSmsCodeResult.ErrorKey, "");
                return;
            }

            Logger.Log(LogLevel.Information,
                $"View model: {GetType()}. Method: {nameof(Registration)}. CheckConfirmationCodeCode, OperationSucceeded = true, Phone = {FullPhoneNumber}, SearchAssociationRequired = {checkSmsCodeResult.Result?.SearchAssociationRequired}, First name = {checkSmsCodeResult.Result?.FirstName}, Last name = {checkSmsCodeResult.Result?.LastName}");
            // Carries the phone and the verified code on to registration;
            // SearchAssociationRequired defaults to false when the response has no result.
            await NavigationService.Navigate<RegistrationViewModel, ViewModelParameter>(
                    new ViewModelParameter(new RegistrationViewModelParameter()
                    {
                        Phone = FullPhoneNumber,
                        Code = Code,
                        SearchAssociationRequired =
                            checkSmsCodeResult.Result?.SearchAssociationRequired ?? false,
                        FirstName = checkSmsCodeResult.Result?.FirstName,
                        LastName = checkSmsCodeResult.Result?.LastName
                    }));
        }

        /// <summary>
        /// Asks for a new SMS code: on success it restarts the timer and opens the socket again,
        /// and on failure it alerts with the returned Result.
        /// </summary>
        async Task RequestSms()
        {
            Logger.Log(LogLevel.Information,
                $"View model: {GetType()}. Method: {nameof(RequestSms)}. GetConfirmationCode, Full Phone Number = {FullPhoneNumber}");
            var operationResult = await _authenticationService.GetConfirmationCode(ConfirmationType.SMS, FullPhoneNumber);
            if (!operationResult.OperationSucceeded)
            {
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(RequestSms)}. GetConfirmationCode OperationSucceeded = false, Error = {operationResult.Result}");
                await AsyncAlertFromResources(operationResult.Result, "");
            }
            else
            {
                SetupTimer();
                await _authorizationSocketAdapterService.OpenAsync();
            }
        }

        /// <summary>
        /// Only opens the socket; a false value leaves it untouched.
        /// </summary>
        private async Task SwitchSocketConnection(bool open)
        {
            if (open)
                await _authorizationSocketAdapterService.OpenAsync();
        }

        /// <summary>
        /// Returns at once when IVR is not allowed, so both the command and SendSmsFailed respect
        /// CanRequestIvr.
        /// </summary>
        async Task RequestIvr()
        {
            if (!CanRequestIvr) return;
            Logger.Log(LogLevel.Information,
                $"View model: {GetType()}. Method: {nameof(RequestIvr)}");
            var operationResult = await _authenticationService.GetConfirmationCode(ConfirmationType.IVR, FullPhoneNumber);
            if (!operationResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(operationResult.Result, "");
                Logger.Log(LogLevel.Information,
                    $"View model: {GetType()}. Method: {nameof(RequestIvr)}. Error: {operationResult.Result}");
                return;
            }

            // Passes the same AuthorizationViewModelParameter on to the IVR screen.
            await NavigationService.Navigate<IvrAuthorizationViewModel, ViewModelParameter>(new ViewModelParameter(
                _viewModelParameter));
        }

        #pragma warning disable SA1201
        /// <summary>
        /// Removes the SendSmsFailed handler added in the constructor.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            NotificationHubService.OnSendSmsFailed -= SendSmsFailed;
        }

        #pragma warning restore SA1201
    }
}
