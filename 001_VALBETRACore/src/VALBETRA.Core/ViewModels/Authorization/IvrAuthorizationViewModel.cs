/*
 * Drives confirmation by automated phone call and waits for the call outcome. The outcome arrives
 * either as a push through the notification hub event or, if none comes within the countdown, by
 * polling the authentication service. Prepare must run before Initialize, which starts the
 * countdown and opens the authorization socket. Every outcome, whether pushed, polled or replayed
 * on an Android resume, goes through CheckCallStatus. That method updates Status on failure or, on
 * success, navigates to registration or logs in and moves on. SetupTimer and TimerMethod share
 * _time and _timer under _locker.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using static MvvmCross.Mvx;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.SearchAddress;
using Extend;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class IvrAuthorizationViewModel : BaseViewModel
    {
        private readonly IAuthorizationSocketAdapterService _authorizationSocketAdapterService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IPlatformService _platformService;
        private readonly IHandleAddressFromDynamicLinkService _handleAddressFromDynamicLinkService;
        
        /// <summary>
        /// Null when no countdown is running. SetupTimer creates it only when null, and StopTimer
        /// disposes and clears it.
        /// </summary>
        private Timer _timer;
        private readonly object _locker = new object();
        /// <summary>
        /// Remaining countdown, reduced by one second on each timer tick.
        /// </summary>
        private TimeSpan _time;
        
        /// <summary>
        /// Set while CheckCallStatus is processing, so a second outcome arriving from another
        /// source is ignored.
        /// </summary>
        private bool _isChecking;
        private AuthorizationViewModelParameter _viewModelParameter;
        private string _phoneNumber;
        private IvrStatus _status;

        public override string Title => GetText("Authorization.IvrAuthorization.Title");

        /// <summary>
        /// Countdown length used by SetupTimer. A value under 1 makes SetupTimer return without
        /// creating a timer.
        /// </summary>
        protected int TimerSeconds { get; set; } = 30;

        public IvrAuthorizationViewModel
            (IAuthorizationSocketAdapterService authorizationSocketAdapterService,
                IAuthenticationService authenticationService, IPlatformService platformService,
                IHandleAddressFromDynamicLinkService handleAddressFromDynamicLinkService)
        {
            _authorizationSocketAdapterService = authorizationSocketAdapterService;
            _authenticationService = authenticationService;
            _platformService = platformService;
            _handleAddressFromDynamicLinkService = handleAddressFromDynamicLinkService;
            
            // Unsubscribed in OnDestroy, which also stops the timer.
            NotificationHubService.OnCallStatusChanged += CallStatusChanged;

            RetryIvrCommand = ServerCommandWrapperService.GetWithBusyCommand(RetryIvr);
            RequestSmsCommand = ServerCommandWrapperService.GetWithBusyCommand(RequestSms);
            
            // The subscription is kept in Subscriptions. Each app-state message passes "not in
            // background" to SwitchSocketConnection.
            Subscriptions.Add(Messenger.Subscribe<ChangeStateAppMessages>(async
                (msg) => await SwitchSocketConnection(!msg.InBackground)));
        }

        public bool CanRequestSms { get; set; }
        public string IosMask { get; set; }
        public string AndroidMask { get; set; }
        public string FullPhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }
        public IvrStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        /// <summary>
        /// Holds an outcome that arrived while the Android app was in the background, so OnResume
        /// can process it later.
        /// </summary>
        private CallStatusData CallStatusData { get; set; }
        
        public ICommand RetryIvrCommand { get; }
        
        public ICommand RequestSmsCommand { get; }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            
            // Every later step in Prepare reads this parameter, so it has to deserialize with
            // CountryInfo, PhoneNumber and AvailableConfirmationTypes present.
            _viewModelParameter = parameter.Deserialize<AuthorizationViewModelParameter>();
            
            IosMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.IosNumberMask;
            AndroidMask = _viewModelParameter.CountryInfo.Code + " " + _viewModelParameter.CountryInfo.AndroidNumberMask;
            
            FullPhoneNumber = _viewModelParameter.PhoneNumber.FullAuthorizationPhoneNumber(_viewModelParameter.CountryInfo);

            CanRequestSms = _viewModelParameter.AvailableConfirmationTypes.Contains(ConfirmationType.SMS);
        }

        public override async Task Initialize()
        {
            // The countdown starts before the socket opens, so the poll still happens if no push
            // ever arrives.
            SetupTimer();
            await _authorizationSocketAdapterService.OpenAsync();
        }

        public override async void OnResume()
        {
            base.OnResume();
            
            // This property is only assigned in the Android background branch of
            // CallStatusChanged, so only such a deferred outcome is replayed here.
            if (CallStatusData != null)
            {
                await CheckCallStatus(CallStatusData);
            }
        }

        private async void CallStatusChanged(object sender, CallStatusData callStatusData)
        {
            // Any pushed outcome cancels the countdown, so the poll in TimerFinished does not also
            // run.
            StopTimer();
            
            // On Android in the background, the outcome is stored for OnResume instead of being
            // handled now.
            if (!_platformService.IsAppInForeground && _platformService.Platform == DevicePlatform.Android)
            {
                CallStatusData = callStatusData;
                return;
            }

            await CheckCallStatus(callStatusData);
        }

        private async Task CheckCallStatus(CallStatusData callStatusData)
        {
            // Guards against re-entry, since push, resume and the timer poll can each deliver an
            // outcome.
            if (_isChecking)
            {
                return;
            }
            _isChecking = true;

            LogWarning(nameof(CheckCallStatus), $"CallStatusData = {callStatusData}");
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
                {
                    // A null callStatusData also takes this branch, because its status reads as
                    // null.
                    if (callStatusData?.CallStatus != CallStatus.SUCCESS)
                    {
                        // FAILED, NO_IVR and UNKNOWN map to FailedToCall, and WRONG_IVR maps to
                        // WrongSelect. Any other non-success value, or null, leaves Status
                        // unchanged.
                        switch (callStatusData?.CallStatus)
                        {
                            case CallStatus.FAILED:
                            case CallStatus.NO_IVR:
                            case CallStatus.UNKNOWN:
                                Status = IvrStatus.FailedToCall;
                                break;
                            case CallStatus.WRONG_IVR:
                                Status = IvrStatus.WrongSelect;
                                break;
                        }
                        return;
                    }

                    // For registration, the phone and the names from the call data go to
                    // RegistrationViewModel with "IVR" as the code. SearchAssociationRequired
                    // falls back to false when the data is missing.
                    if (!_viewModelParameter.IsAuthorization)
                    {
                        await NavigationService.Navigate<RegistrationViewModel,
                                ViewModelParameter>(new ViewModelParameter(new RegistrationViewModelParameter
                                {
                                    Phone = FullPhoneNumber,
                                    Code = "IVR",
                                    SearchAssociationRequired = callStatusData?.SearchAssociationRequired ?? false,
                                    FirstName = callStatusData?.FirstName,
                                    LastName = callStatusData?.LastName
                                }));
                        Status = IvrStatus.Success;
                        return;
                    }

                    LogWarning(nameof(CheckCallStatus),
                        $"Login CallStatusData = {callStatusData}. FullPhoneNumber = {FullPhoneNumber}");
                    // Logs in with no password, passing the IVR confirmation type name as the
                    // third argument.
                    var result = await _authenticationService.Login(FullPhoneNumber, null, ConfirmationType.IVR.ToString());

                    if (!result.OperationSucceeded)
                    {
                        Status = IvrStatus.Success;
                        // An empty error key ends silently. Otherwise the key is shown as an alert
                        // from resources.
                        if (result.Result.IsNullOrEmpty())
                        {
                            return;
                        }

                        await AsyncAlertFromResources(result.Result);
                        return;
                    }

                    // Routes the same way as after a password login: a pending association id goes
                    // to its screen and skips push registration.
                    if (!_handleAddressFromDynamicLinkService.TempSavedAssociationId.IsEmpty())
                    {
                        LogWarning(nameof(CheckCallStatus),
                            $"HandleAddressFromDynamicLink AssociationId = {_handleAddressFromDynamicLinkService.TempSavedAssociationId}");
                        await NavigationService.Navigate<FoundAssociationFromDynamicLinkViewModel,
                            ViewModelParameter>(new ViewModelParameter(new FoundAssociationFromDynamicLinkViewModelParameter
                            {
                                AssociationId = _handleAddressFromDynamicLinkService.TempSavedAssociationId,
                                AddPropertyNavigationType = AddPropertyNavigationType.Authorization
                            }));
                        return;
                    }
                    // Push registration is started and not awaited before navigating to the main
                    // screen.
                    Task.Run(() =>
                        IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());

                    await NavigationService.Navigate<MainViewModel>();
                });

            // Cleared after the wrapped work returns, so a later outcome can be processed.
            _isChecking = false;
        }

        public override async void OnDestroy()
        {
            base.OnDestroy();
                            
            NotificationHubService.OnCallStatusChanged -= CallStatusChanged;
            StopTimer();
        }

        private async Task RetryIvr()
        {
            LogWarning(nameof(RetryIvr),
                $"GetConfirmationCode = {ConfirmationType.IVR}. FullPhoneNumber = {FullPhoneNumber}");
            // Resets the countdown to TimerSeconds and reuses the existing timer if one is still
            // running.
            SetupTimer();
            // Reopened so that a pushed result for the new call can arrive.
            await _authorizationSocketAdapterService.OpenAsync();

            var result = await _authenticationService.GetConfirmationCode(ConfirmationType.IVR, FullPhoneNumber);
            if (!result.OperationSucceeded)
            {
                LogWarning(nameof(RetryIvr),
                    $"GetConfirmationCode = {ConfirmationType.IVR}. FullPhoneNumber = {FullPhoneNumber}, Error = {result.Result}");
                await AsyncAlertFromResources(result.Result);
                return;
            }
            
            // Pending is set only after the call request succeeded.
            Status = IvrStatus.Pending;
        }

        private async Task RequestSms()
        {
            LogWarning(nameof(RequestSms), $"CanRequestSms = {CanRequestSms}. FullPhoneNumber = {FullPhoneNumber}");
            // Does nothing when SMS is not among the available confirmation types.
            if (!CanRequestSms)
            {
                return;
            }
            
            var result = await _authenticationService.GetConfirmationCode(ConfirmationType.SMS, FullPhoneNumber);
            if (!result.OperationSucceeded)
            {
                LogWarning(nameof(RequestSms),
                    $"GetConfirmationCode = {ConfirmationType.SMS}. FullPhoneNumber = {FullPhoneNumber}. Error = {result.Result}");
                await AsyncAlertFromResources(result.Result);
                return;
            }

            await NavigationService.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(
                new ViewModelParameter(_viewModelParameter));
            
            // Set only after navigation to the SMS code screen has been awaited.
            Status = IvrStatus.Success;
        }

        private async Task SwitchSocketConnection(bool open)
        {
            // Only opening is handled. A false value, sent when the app goes to the background,
            // leaves the socket as it is.
            if (open)
            {
                await _authorizationSocketAdapterService.OpenAsync();
            }
        }
        
        #region Timer

        protected void SetupTimer()
        {
            lock (_locker)
            {
                // The countdown is reset on every call; for example, TimerSeconds 30 gives 30
                // seconds.
                _time = TimeSpan.FromSeconds(TimerSeconds);
                if (_time.TotalSeconds < 1)
                {
                    return;
                }

                // A running timer is kept, so a retry restarts the countdown instead of adding a
                // second timer.
                if (_timer == null)
                {
                    // Fires immediately and then every 1000 ms on a thread-pool thread.
                    _timer = new Timer(TimerMethod, null, 0, 1000);
                }
            }
        }

        private void TimerMethod(object state)
        {
            lock (_locker)
            {
                // With 30 seconds, the ticks at 0 s through 29 s count 30 down to 0, and the tick
                // at about 30 s calls TimerFinished.
                if (_time.TotalSeconds < 1)
                {
                    TimerFinished();
                    return;
                }

                _time = _time.Add(TimeSpan.FromSeconds(-1));
            }
        }

        private void StopTimer()
        {
            // Zeroing the countdown and disposing the timer stops further ticks.
            _time = TimeSpan.Zero;
            
            _timer?.Dispose();
            _timer = null;
        }

        private async void TimerFinished()
        {
            LogWarning(nameof(TimerFinished));
   
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // The timer is stopped inside the wrapped work, before the poll is sent.
                StopTimer();
                
                LogWarning(nameof(TimerFinished), $"CheckCallStatus FullPhoneNumber = {FullPhoneNumber}");
                // Polls the server for the call outcome of this phone number.
                var result = await _authenticationService.CheckCallStatus(FullPhoneNumber);
                if (!result.OperationSucceeded)
                {
                    LogWarning(nameof(TimerFinished),
                        $"CheckCallStatus OperationSucceeded = false, FullPhoneNumber = {FullPhoneNumber}, Error = {result.ErrorKey}");
                    // A failed poll is shown to the user as a failed call.
                    Status = IvrStatus.FailedToCall;
                    return;
                }
        
                // A successful poll goes through the same handling as a pushed outcome, including
                // the _isChecking guard.
                await CheckCallStatus(result.Result);
            });
        }
        #endregion
    }
}
