/*
 * Collects last name, first name, password and confirmation, then registers through the
 * authentication service and routes the user onward. Each text setter clears its own error flag
 * and reruns ValidateData, so ValidData follows the inputs as they change. Registration repeats
 * the same checks and reports the first failure as a localized message. Prepare fills the names
 * and stores the phone, code and search flag that Registration later sends or branches on. After a
 * successful login, the next screen is chosen from a saved dynamic-link association first, then
 * the search flag, then the main screen.
 */
using System;
using System.Threading.Tasks;
using Extend;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using VALBETRA.Core.ViewModels.SearchAddress;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Authorization.ViewModelParameters;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class RegistrationViewModel : BaseViewModel
    {
        #region Fields

        private readonly IAuthenticationService _authenticationService;
        private readonly IHandleAddressFromDynamicLinkService _handleAddressFromDynamicLinkService;

        private readonly IAuthorizationSocketAdapterService _authorizationSocketAdapterService;

        /// <summary>
        /// When true and no dynamic-link association is saved, a successful registration opens the
        /// address search instead of the main screen.
        /// </summary>
        private bool _searchAssociationRequired;

        /// <summary>
        /// Passed unchanged to Login along with Phone and the password.
        /// </summary>
        private string _code;

        private string _lastName;
        private bool _isLastNameError;
        private string _lastNameErrorString;

        private string _name;
        private bool _isNameError;
        private string _nameErrorString;

        private string _password;
        private bool _isPasswordError;
        private string _passwordErrorString;

        private string _passwordConfirm;
        private bool _isPasswordConfirmError;
        private string _passwordConfirmErrorString;

        /// <summary>
        /// Backs ValidData, which ValidateData recomputes after every edit of the four text fields.
        /// </summary>
        private bool _validData;

        #endregion

        #region Properties

        public string Phone { get; set; }

        public string LastName
        {
            get => _lastName;
            set
            {
                // Editing a field hides its error at once; the error shows again only when
                // Registration fails on that field.
                SetProperty(ref _lastName, value);
                IsLastNameError = false;
                ValidateData();
            }
        }

        public bool IsLastNameError
        {
            get => _isLastNameError;
            set => SetProperty(ref _isLastNameError, value);
        }

        public string LastNameErrorString
        {
            get => _lastNameErrorString;
            set => SetProperty(ref _lastNameErrorString, value);
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                IsNameError = false;
                ValidateData();
            }
        }

        public bool IsNameError
        {
            get => _isNameError;
            set => SetProperty(ref _isNameError, value);
        }

        public string NameErrorString
        {
            get => _nameErrorString;
            set => SetProperty(ref _nameErrorString, value);
        }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                IsPasswordError = false;
                ValidateData();
            }
        }

        public bool IsPasswordError
        {
            get => _isPasswordError;
            set => SetProperty(ref _isPasswordError, value);
        }

        public string PasswordErrorString
        {
            get => _passwordErrorString;
            set => SetProperty(ref _passwordErrorString, value);
        }

        public string PasswordConfirm
        {
            get => _passwordConfirm;
            set
            {
                SetProperty(ref _passwordConfirm, value);
                IsPasswordConfirmError = false;
                ValidateData();
            }
        }

        public bool IsPasswordConfirmError
        {
            get => _isPasswordConfirmError;
            set => SetProperty(ref _isPasswordConfirmError, value);
        }

        public string PasswordConfirmErrorString
        {
            get => _passwordConfirmErrorString;
            set => SetProperty(ref _passwordConfirmErrorString, value);
        }

        public bool ValidData
        {
            get => _validData;
            set => SetProperty(ref _validData, value);
        }

        public IMvxAsyncCommand RegistrationCommand { get; }

        #endregion

        #region Constructors

        public RegistrationViewModel(
            IAuthenticationService authenticationService,
            IHandleAddressFromDynamicLinkService handleAddressFromDynamicLinkService,
            IAuthorizationSocketAdapterService authorizationSocketAdapterService)
        {
            _authenticationService = authenticationService;
            _handleAddressFromDynamicLinkService = handleAddressFromDynamicLinkService;
            _authorizationSocketAdapterService = authorizationSocketAdapterService;

            RegistrationCommand = ServerCommandWrapperService.GetWithBusyCommand(Registration);
        }

        #endregion

        #region Inherited

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            RegistrationViewModelParameter param = parameter.Deserialize<RegistrationViewModelParameter>();

            // Assigned through the property setters, so ValidateData runs here; ValidData stays
            // false because the password is still empty.
            LastName = param.LastName;
            Name = param.FirstName;
            _searchAssociationRequired = param.SearchAssociationRequired;
            Phone = param.Phone;
            _code = param.Code;
        }

        #endregion

        #region Comand handlers

        private async Task Registration()
        {
            Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}");

            // The checks run in this order and stop at the first failure, so only one field shows
            // an error at a time.
            if (string.IsNullOrWhiteSpace(LastName))
            {
                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}; Last Name is empty");
                LastNameErrorString = GetText("LastNameIsEmptyString");
                IsLastNameError = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(Name))
            {
                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}; Name is empty");
                NameErrorString = GetText("NameIsEmptyString");
                IsNameError = true;
                return;
            }

            // Six characters is the minimum: "12345" fails and "123456" passes; a whitespace-only
            // password fails whatever its length.
            if (string.IsNullOrWhiteSpace(Password) || Password.Length < 6)
            {
                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}; Password too short");
                PasswordErrorString = GetText("PasswordTooShortString");
                IsPasswordError = true;
                return;
            }

            // Exact, case-sensitive comparison, so a single trailing space in the confirmation
            // makes it fail.
            if (Password != PasswordConfirm)
            {
                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}; Password and confirm are different");
                PasswordConfirmErrorString = GetText("PasswordsAreDifferentString");
                IsPasswordConfirmError = true;
                return;
            }

            // Names are trimmed only for the request and the properties keep what was typed; the
            // password is sent untrimmed.
            TryResult<string> loginAttemptCompleted = await _authenticationService.Login(Phone, Password, _code, Name.Trim(), LastName.Trim());

            if (!loginAttemptCompleted.OperationSucceeded)
            {
                // A failed login with an empty result ends without any message; a non-empty result
                // is treated as a resource key and shown as an alert.
                if (loginAttemptCompleted.Result.IsNullOrEmpty())
                    return;

                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}; Login Error = {loginAttemptCompleted.Result}");
                await AsyncAlertFromResources(loginAttemptCompleted.Result);
                return;
            }

            // A saved dynamic-link association takes precedence over the search flag; these two
            // branches skip push registration and leave the authorization socket open.
            if (!_handleAddressFromDynamicLinkService.TempSavedAssociationId.IsEmpty())
            {
                Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(Registration)}. HandleAddressFromDynamicLink AssociationId = {_handleAddressFromDynamicLinkService.TempSavedAssociationId}");
                await NavigationService.Navigate<FoundAssociationFromDynamicLinkViewModel, ViewModelParameter>(new ViewModelParameter(new FoundAssociationFromDynamicLinkViewModelParameter
                {
                    AssociationId = _handleAddressFromDynamicLinkService.TempSavedAssociationId,
                    AddPropertyNavigationType = AddPropertyNavigationType.Authorization
                }));
                return;
            }

            if (_searchAssociationRequired)
            {
                await NavigationService.Navigate<GoogleAutocompleteViewModel, ViewModelParameter>(new ViewModelParameter(new SearchAddressViewModelParameter
                {
                    AddPropertyNavigationType = AddPropertyNavigationType.Authorization
                }));
                return;
            }

            // Push registration starts on the thread pool and is not awaited, so it neither delays
            // nor fails the move to the main screen.
            Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());
            await _authorizationSocketAdapterService.CloseAsync();
            await NavigationService.Navigate<MainViewModel>();
        }

        #endregion

        #region Private methods

        private void ValidateData()
        {
            // Uses the same conditions as Registration, so ValidData is true exactly when
            // Registration's checks would pass, but it sets no error messages.
            if (string.IsNullOrWhiteSpace(LastName)
                || string.IsNullOrWhiteSpace(Name)
                || string.IsNullOrWhiteSpace(Password)
                || Password.Length < 6
                || Password != PasswordConfirm)
            {
                ValidData = false;
                return;
            }

            ValidData = true;
        }

        #endregion
    }
}
