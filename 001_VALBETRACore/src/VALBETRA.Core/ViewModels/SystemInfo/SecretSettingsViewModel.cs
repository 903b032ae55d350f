/*
 * Backs a settings screen that shows device and user identifiers and lets the user switch the
 * server environment. The constructor takes a one-time snapshot of the environment, user id,
 * device id, session token and push token, so the shown values do not refresh while the screen is
 * open. ChangeEnvironmentCommand opens a selector whose items each carry a private command, and
 * each of those commands calls ChangeEnvironment with one fixed environment. That method confirms,
 * saves the choice, logs out and then throws ChangeServerEnvironmentException.
 */
using System.Collections.Generic;
using System.Windows.Input;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings.Enums;
using VALBETRA.Core.Settings.Exceptions;
using VALBETRA.Core.Settings.Interfaces;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.SystemInfo
{
    public class SecretSettingsViewModel : BaseViewModel
    {
        private readonly ISecretSettingsService _secretSettingsService;
        private readonly ILogOutService _logOutService;
        private readonly IPlatformService _platformService;

        public SecretSettingsViewModel(ISecretSettingsService secretSettingsService,
                                       ILogOutService logOutService,
                                       IProfileService profileService,
                                       IPlatformService platformService,
                                       ISessionService sessionService,
                                       IPushNotificationService pushNotificationService)
        {
            _secretSettingsService = secretSettingsService;
            _logOutService = logOutService;
            _platformService = platformService;

            CurrentEnvironment = _secretSettingsService.CurrentEnvironment;

            ChangeEnvironmentCommand = new MvxCommand(ChangeEnvironment);
            ChangeToDevelopmentCommand = new MvxCommand(ChangeToDevelopmentEnvironment);
            ChangeToReleaseCommand = new MvxCommand(ChangeToReleaseEnvironment);
            ChangeToProductionCommand = new MvxCommand(ChangeToProductionEnvironment);

            CopyDeviceIdCommand = ServerCommandWrapperService.GetParallelCommand(CopyDeviceId);
            CopyUserIdCommand = ServerCommandWrapperService.GetParallelCommand(CopyUserId);
            CopyDeviceTokenCommand = ServerCommandWrapperService.GetParallelCommand(CopyDeviceToken);
            CopyPushTokenCommand = ServerCommandWrapperService.GetParallelCommand(CopyPushToken);

            // Profile and TempToken are read without null checks, so both must be present when
            // this view model is created.
            UserId = profileService.Profile.Id;
            DeviceId = platformService.UniqueDeviceId;
            DeviceToken = sessionService.TempToken.Token;
            DevicePushToken = pushNotificationService.DevicePushToken;
        }

        /// <summary>
        /// Read once in the constructor and not updated by the switch methods, which throw after
        /// saving instead.
        /// </summary>
        public ServerEnvironment CurrentEnvironment { get; set; }
        public ICommand ChangeEnvironmentCommand { get; }
        private ICommand ChangeToDevelopmentCommand { get; }
        private ICommand ChangeToReleaseCommand { get; }
        private ICommand ChangeToProductionCommand { get; }
        public ICommand CopyDeviceIdCommand { get; }
        public ICommand CopyUserIdCommand { get; }
        public ICommand CopyDeviceTokenCommand { get; }
        public ICommand CopyPushTokenCommand { get; }

        public string DeviceId { get; set; }
        public string UserId { get; set; }
        public string DeviceToken { get; set; }
        public string DevicePushToken { get; set; }

        private void ChangeEnvironment()
        {
            // Ids 0, 1 and 2 follow list order; the item's Command performs the switch, and the
            // selector hands the chosen item to MakeChoose.
            var availableEnvs = new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = ServerEnvironment.Development.ToString(),
                    Id = 0,
                    Command = ChangeToDevelopmentCommand
                },
                new SelectorItem
                {
                    Text = ServerEnvironment.Release.ToString(),
                    Id = 1,
                    Command = ChangeToReleaseCommand
                },
                new SelectorItem
                {
                    Text = ServerEnvironment.Production.ToString(),
                    Id = 2,
                    Command = ChangeToProductionCommand
                }
            };

            UserInteractionService.Selector(availableEnvs, selector => MakeChoose(selector), GetText("System.SelectEnvironment.Title"),
                GetText("CancelString"));
        }

        /// <summary>
        /// Each wrapper binds one fixed environment so a parameterless MvxCommand can reach the
        /// overload below.
        /// </summary>
        private void ChangeToDevelopmentEnvironment() => ChangeEnvironment(ServerEnvironment.Development);

        private void ChangeToReleaseEnvironment() => ChangeEnvironment(ServerEnvironment.Release);

        private void ChangeToProductionEnvironment() => ChangeEnvironment(ServerEnvironment.Production);

        private async void ChangeEnvironment(ServerEnvironment serverEnvironment)
        {
            // Picking the environment already in use only shows an error alert; nothing is saved
            // and no logout happens.
            if (CurrentEnvironment == serverEnvironment)
                await AsyncAlertFromResources("System.SelectEnvironment.CurrentEnvironmentError");
            else if (await UserInteractionService.ConfirmAsync(GetText("System.SelectEnvironment.Confirm"), okButton: GetText("YesString"), cancelButton: GetText("NoString")))
            {
                // Order matters: the new environment is stored first, logout is awaited next, and
                // only then is the exception thrown. Declining the confirmation leaves everything
                // unchanged.
                _secretSettingsService.ChangeEnvironment(serverEnvironment);
                await _logOutService.Logout();
                throw new ChangeServerEnvironmentException();
            }
        }

        /// <summary>
        /// Each copy method passes its snapshot value to the platform service's CopyText and
        /// confirms with a fixed English toast rather than a resource string.
        /// </summary>
        private void CopyPushToken()
        {
            _platformService.CopyText(DevicePushToken);
            UserInteractionService.ShowToast("Push token copied");
        }

        private void CopyDeviceToken()
        {
            _platformService.CopyText(DeviceToken);
            UserInteractionService.ShowToast("Device token copied");
        }

        private void CopyUserId()
        {
            _platformService.CopyText(UserId);
            UserInteractionService.ShowToast("User id copied");
        }

        private void CopyDeviceId()
        {
            _platformService.CopyText(DeviceId);
            UserInteractionService.ShowToast("Device id copied");
        }
    }
}
