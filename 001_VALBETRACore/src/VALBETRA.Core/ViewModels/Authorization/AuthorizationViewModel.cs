/*
 * Drives a phone-number sign-in screen. It keeps the entered number and the chosen country, and
 * checks the number again each time it changes. On submit it asks the authentication service to
 * check the full number, then goes to an IVR, SMS-code or password screen depending on the reply.
 * The country starts from app-setting defaults and can be replaced from a picker screen, which
 * also clears the number. The authorization socket is opened in the background on Initialize and
 * opened again when an app-state message reports the app is not in the background.
 */
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using VALBETRA.Core.Units.Authorization.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Common.Models.Messages;
using Microsoft.Extensions.Logging;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class AuthorizationViewModel : ErrorViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IAuthorizationSocketAdapterService _authorizationSocketAdapterService;

        private string _phoneNumber;
        private CountryInfo _countryInfo;
        private bool _isValidPhoneNumber;

        public System.Windows.Input.ICommand PhoneNumberChangedCommand { get; }
        public System.Windows.Input.ICommand OpenPrivacyPolicyCommand { get; }
        public System.Windows.Input.ICommand LoginOrRegisterCommand { get; }
        public System.Windows.Input.ICommand GetCountryCodeCommand { get; }


        public AuthorizationViewModel(IAuthenticationService authenticationService, IAuthorizationSocketAdapterService authorizationSocketAdapterService)
        {
            _authenticationService = authenticationService;
            _authorizationSocketAdapterService = authorizationSocketAdapterService;
            PhoneNumberChangedCommand = ServerCommandWrapperService.GetParallelCommand<string>(PhoneNumberChanged);
            OpenPrivacyPolicyCommand = ServerCommandWrapperService.GetParallelCommand(OpenPrivacyPolicy);
            // Only the login command is built with the busy wrapper; the other three use the
            // parallel wrapper.
            LoginOrRegisterCommand = ServerCommandWrapperService.GetWithBusyCommand(LoginOrRegistration);
            GetCountryCodeCommand = ServerCommandWrapperService.GetParallelCommand(GetCountryCode);

            // Min and max length both come from PhoneNumberSymbolsCount, so the default country
            // accepts exactly one number length.
            CountryInfo = new CountryInfo
            {
                Code = AppSettings.DefaultPhoneNumberPrefix,
                PhoneNumberLength = AppSettings.PhoneNumberSymbolsCount,
                AndroidNumberMask = AppSettings.DefaultDroidPhoneMask,
                IosNumberMask = AppSettings.DefaultIosPhoneMask,
                PhoneNumberMinLength = AppSettings.PhoneNumberSymbolsCount,
                PhoneNumberMaxLength = AppSettings.PhoneNumberSymbolsCount,
            };


            // The token goes into Subscriptions. The handler passes !InBackground, so it opens the
            // socket only when InBackground is false; SwitchSocketConnection ignores false.
            Subscriptions.Add(this.Messenger.Subscribe<ChangeStateAppMessages>(async msg =>
            {
                await SwitchSocketConnection(!msg.InBackground);
            }));
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
                // Validity is computed against the CountryInfo current at the time of the set.
                // Replacing CountryInfo alone does not refresh IsValidPhoneNumber until
                // PhoneNumber is set again, which is why GetCountryCode clears the number
                // afterwards.
                IsValidPhoneNumber = value.IsValidAuthorizationPhoneNumber(CountryInfo);
                ResetError();
            }
        }

        public CountryInfo CountryInfo
        {
            get => _countryInfo;
            set => SetProperty(ref _countryInfo, value);
        }


        public bool IsValidPhoneNumber
        {
            get => _isValidPhoneNumber;
            set => SetProperty(ref _isValidPhoneNumber, value);
        }

        public override Task Initialize()
        {
            // OpenAsync is started on the thread pool and not awaited, so Initialize returns at
            // once and any failure of the open is not observed here.
            Task.Run(_authorizationSocketAdapterService.OpenAsync);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only opening is handled; a false argument leaves the connection as it is.
        /// </summary>
        private async Task SwitchSocketConnection(bool open)
        {
            if (open)
            {
                await _authorizationSocketAdapterService.OpenAsync();
            }
        }

        private void PhoneNumberChanged(string phoneNumber)
        {
            PhoneNumber = phoneNumber;
        }

        private async Task OpenPrivacyPolicy()
        {
            await NavigationService.Navigate<PrivacyPolicyViewModel>();
        }

        private async Task GetCountryCode()
        {
            // A null navigation result gives a null CountryInfo through the ?. operator, and that
            // case leaves both the country and the number unchanged.
            CountryInfo countryPrefix = (await NavigationService.Navigate<GetCountryCodeViewModel, ViewModelResult>())?.Deserialize<CountryInfo>();
            if (countryPrefix == null)
            {
                return;
            }

            CountryInfo = countryPrefix;
            // Setting the number to empty also runs validation and ResetError against the new
            // country.
            PhoneNumber = string.Empty;
        }

        private async Task LoginOrRegistration()
        {

            // Uses the flag stored by the PhoneNumber setter rather than validating again.
            if (!IsValidPhoneNumber)
            {
                Logger.LogWarning($"View model: {GetType()}. Method: {nameof(LoginOrRegistration)} IsValidAuthorizationPhoneNumber=false. Phone Number: {PhoneNumber}. Country code: {CountryInfo?.Code}");
                SetError(GetText("InvalidPhoneNumberString"));
                return;
            }

            // The service gets the number merged with the country by FullAuthorizationPhoneNumber.
            // The parameter passed on below keeps the raw PhoneNumber and CountryInfo separately.
            var resultCheckPhoneNumber = await _authenticationService.CheckPhoneNumber(PhoneNumber.FullAuthorizationPhoneNumber(CountryInfo));
            if (!resultCheckPhoneNumber.OperationSucceeded)
            {
                Logger.LogWarning($"View model: {GetType()}. Method: {nameof(LoginOrRegistration)} CheckPhoneNumber.OperationSucceeded=false. Phone Number: {PhoneNumber}. Country code: {CountryInfo?.Code}. Error: {resultCheckPhoneNumber.ErrorKey}");
                // These two keys are shown inline, with the key itself passed as the error text.
                // Any other key is shown as an alert looked up from resources.
                if (resultCheckPhoneNumber.ErrorKey.Equals("phone_number_not_supported") || resultCheckPhoneNumber.ErrorKey.Equals("invalid_token"))
                {
                    SetError(resultCheckPhoneNumber.ErrorKey);
                }
                else
                {
                    await AsyncAlertFromResources(resultCheckPhoneNumber.ErrorKey);
                }

                return;
            }

            var parameter = new AuthorizationViewModelParameter
            {
                AvailableConfirmationTypes = resultCheckPhoneNumber.Result.AvailableConfirmationTypes,
                CountryInfo = CountryInfo,
                NextConfirmationAfter = resultCheckPhoneNumber.Result.NextConfirmationAfter,
                PhoneNumber = PhoneNumber,

            };

            Logger.LogWarning($"View model: {GetType()}. Method: {nameof(LoginOrRegistration)} CheckPhoneNumber.OperationSucceeded=true. Phone Number: {PhoneNumber}. Country code: {CountryInfo?.Code}. AvailableConfirmationTypes: {string.Join(",", resultCheckPhoneNumber.Result.AvailableConfirmationTypes.Select(x => x.ToString()))} NextConfirmationAfter: {resultCheckPhoneNumber.Result.NextConfirmationAfter}");
            // When a confirmation was already sent, IsAuthorization is false and the next screen
            // depends on ConfirmationType: IVR goes to the IVR screen and any other type to the
            // SMS-code screen. When nothing was sent, IsAuthorization is true and the user goes to
            // password entry.
            if (resultCheckPhoneNumber.Result.ConfirmationSent)
            {
                parameter.IsAuthorization = false;
                if (resultCheckPhoneNumber.Result.ConfirmationType == ConfirmationType.IVR)
                {
                    await NavigationService.Navigate<IvrAuthorizationViewModel, ViewModelParameter>(new ViewModelParameter(parameter));
                }
                else
                {
                    await NavigationService.Navigate<CheckSmsCodeViewModel, ViewModelParameter>(new ViewModelParameter(parameter));
                }
            }
            else
            {
                parameter.IsAuthorization = true;
                await NavigationService.Navigate<InputPasswordViewModel, ViewModelParameter>(new ViewModelParameter(parameter));
            }
        }
    }
}
