/*
 * Lets a signed-in user change their password, or start a reset that sends a code to the phone
 * number on their profile. Each command is built through ServerCommandWrapperService from methods
 * that each return a bool or a task. DoneConfirm checks the typed fields locally, Done submits
 * them to the password service, and DoneSuccess alerts and closes the screen.
 * ForgotPasswordConfirm asks the user before anything is sent, and ForgotPassword requests the
 * reset and opens ForgotPasswordViewModel with the operation id it gets back. The three text
 * properties only raise change notification and are read when a command runs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;

namespace VALBETRA.Core.ViewModels.ProfileInformation.Password
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        private readonly IPasswordApiService _passwordApiService;
        private readonly IPasswordService _passwordService;
        private readonly IProfileService _profileService;

        private string _oldPassword;
        private string _newPassword;
        private string _confirmPassword;
        
        public ChangePasswordViewModel(
            IPasswordApiService passwordApiService,
            IPasswordService passwordService,
            IProfileService profileService)
        {
            _passwordApiService = passwordApiService;
            _passwordService    = passwordService;
            _profileService     = profileService;

            // Commands
            DoneCommand = ServerCommandWrapperService.GetWithBusyCommand(
                Done,
                DoneConfirm,
                null,
                DoneSuccess);

            // No success handler is passed here, because ForgotPassword opens the next screen
            // itself once the request succeeds.
            ForgotPasswordCommand = ServerCommandWrapperService.GetWithBusyCommand(
                ForgotPassword,
                ForgotPasswordConfirm);
        }

        public string OldPassword
        {
            get => _oldPassword;
            set => SetProperty(ref _oldPassword, value);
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

        // commands
        public ICommand DoneCommand { get; }
        public ICommand ForgotPasswordCommand { get; }

        // helpers
        private async Task ForgotPassword()
        {
            // The reset request is made before navigating because its OperationId must travel to
            // the reset screen, which sends it back with the code.
            var requestResult = await _passwordApiService.ForgotPasswordRequest();
            if (!requestResult.OperationSucceeded)
            {
                // On failure the result's ErrorKey is shown and the method returns, so the reset
                // screen never opens without an operation id.
                await AsyncAlertFromResources(requestResult.ErrorKey);
                return;
            }

            // If Profile is null, the null-conditional chain yields null and the parameter carries
            // a null phone number.
            var phoneNumber = _profileService.Profile?.Login.RawPhoneNumber();
            // ForgotPasswordViewModel.Prepare deserializes this same
            // ForgotPasswordViewModelParameter type back into its operation id and phone number.
            var parameter   = new ViewModelParameter(new ForgotPasswordViewModelParameter
            {
                OperationId = requestResult.Result.OperationId,
                PhoneNumber = phoneNumber
            });
            await NavigationService.Navigate<ForgotPasswordViewModel, ViewModelParameter>(parameter);
        }

        /// <summary>
        /// Returns the user's answer from a confirmation dialog whose text has the phone number
        /// formatted in. A null number formats as empty text.
        /// </summary>
        private async Task<bool> ForgotPasswordConfirm()
        {
            var phoneNumber = _profileService.Profile?.Login.RawPhoneNumber();

            return await UserInteractionService.ConfirmAsync(
                string.Format(GetText("ForgotPasswordConfirmationAlertText"), phoneNumber),
                "",
                GetText("ConfirmSendingString"),
                GetText("CancelString"));
        }

        /// <summary>
        /// Returns true only when the service reports success. On failure, a non-empty Result is
        /// shown as the alert, and an empty one makes the method fail without an alert.
        /// </summary>
        private async Task<bool> Done()
        {
            var result = await _passwordService.ChangePassword(OldPassword, NewPassword);
            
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

        /// <summary>
        /// The checks run in order and stop at the first failure, so only one alert appears. For
        /// example, old "abc", new "12345" and confirm "12345" pass the first two checks and fail
        /// the length check, since 5 &lt; 6, so the mismatch check never runs.
        /// </summary>
        private async Task<bool> DoneConfirm()
        {
            if (string.IsNullOrWhiteSpace(OldPassword))
            {
                await AsyncAlertFromResources(GetText("InputOldPasswordString"));
                return false;
            }

            if (string.IsNullOrWhiteSpace(NewPassword))
            {
                await AsyncAlertFromResources(GetText("InputNewPasswordString"));
                return false;
            }

            // NewPassword is non-null here because the whitespace check above returned otherwise.
            // Length counts every character, including inner spaces.
            if (NewPassword.Length < 6)
            {
                await AsyncAlertFromResources(GetText("TooShortPasswordString"));
                return false;
            }
            
            // This is an ordinal, case-sensitive comparison, so a null or differently cased
            // ConfirmPassword counts as a mismatch.
            if (NewPassword != ConfirmPassword)
            {
                await AsyncAlertFromResources(GetText("PasswordsDontMatchString"));
                return false;
            }

            return true;
        }
    }
}
