/*
 * Completes a password reset by submitting the received code, a new password and the id of the
 * pending reset operation. Prepare takes the operation id and phone number that
 * ChangePasswordViewModel packed, then calls SetupTimer. DoneConfirm checks the fields locally,
 * Done sends them to the password service, and DoneSuccess alerts and closes the screen.
 * ResendCode requests a fresh operation, replaces the stored id and calls SetupTimer again.
 * _operationId is the state these share, so a code submitted after a resend is sent with the
 * newest id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;

namespace VALBETRA.Core.ViewModels.ProfileInformation.Password
{
    public class ForgotPasswordViewModel : BaseTimerViewModel
    {
        private readonly IPasswordApiService _passwordApiService;
        private readonly IPasswordService _passwordService;

        /// <summary>
        /// This field is not bindable. Only Prepare and a successful ResendCode write it.
        /// </summary>
        private string _operationId;

        private string _code;
        private string _newPassword;
        private string _confirmPassword;

        private string _phoneNumber;

        
        public ForgotPasswordViewModel(
            IPasswordApiService passwordApiService,
            IPasswordService passwordService)
        {
            _passwordApiService = passwordApiService;
            _passwordService    = passwordService;

            // Commands
            DoneCommand = ServerCommandWrapperService.GetWithBusyCommand(
                Done,
                DoneConfirm,
                null,
                DoneSuccess);

            ResendCodeCommand = ServerCommandWrapperService.GetWithBusyCommand(ResendCode);
        }

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set => SetProperty(ref _newPassword, value);
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        // commands
        public ICommand DoneCommand { get; }
        public ICommand ResendCodeCommand { get; }

        // lifecycle
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // Expects the ForgotPasswordViewModelParameter that ChangePasswordViewModel builds.
            // PhoneNumber may be null when that screen had no profile loaded.
            var parameterData = parameter.Deserialize<ForgotPasswordViewModelParameter>();
            _operationId      = parameterData.OperationId;
            PhoneNumber       = parameterData.PhoneNumber;

            // Called only after _operationId is stored. ResendCode repeats the call each time it
            // obtains a new id.
            SetupTimer();
        }

        // helpers
        private async Task<bool> Done()
        {
            // The code and new password go together with the current operation id. Failure
            // handling matches the change-password screen: a non-empty Result becomes the alert,
            // and an empty one fails without an alert.
            var result = await _passwordService.ForgotPassword(Code, NewPassword, _operationId);

            if (!result.OperationSucceeded)
            {
                if (result.Result.IsNullOrEmpty())
                    return false;

                await AsyncAlertFromResources(result.Result);
                return false;
            }

            return true;
        }

        private async Task DoneSuccess()
        {
            await AsyncAlertFromResources(GetText("PasswordChanged"));
            await NavigationService.Close(this);
        }

        private async Task<bool> DoneConfirm()
        {
            // The code takes the place of the old-password check. The checks run in order and only
            // the first failure is shown. For example, code "1234" with new password "abc12" stops
            // at the length check.
            if (string.IsNullOrWhiteSpace(Code))
            {
                await AsyncAlertFromResources(GetText("EnterSMSInfoString"));
                return false;
            }

            if (string.IsNullOrWhiteSpace(NewPassword))
            {
                await AsyncAlertFromResources(GetText("InputNewPasswordString"));
                return false;
            }

            // Same six-character minimum as the change-password screen. NewPassword is non-null
            // here because of the check above.
            if (NewPassword.Length < 6)
            {
                await AsyncAlertFromResources( GetText("TooShortPasswordString"));
                return false;
            }

            if (NewPassword != ConfirmPassword)
            {
                await AsyncAlertFromResources(GetText("PasswordsDontMatchString"));
                return false;
            }

            return true;
        }

        private async Task ResendCode()
        {
            // On failure the old operation id is kept and SetupTimer is not called again.
            var requestResult = await _passwordApiService.ForgotPasswordRequest();
            if (!requestResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(requestResult.ErrorKey);
                return;
            }

            // Replaces the id from Prepare, so a code entered afterwards is sent with this newer
            // operation.
            _operationId = requestResult.Result.OperationId;
            SetupTimer();
        }
    }
}
