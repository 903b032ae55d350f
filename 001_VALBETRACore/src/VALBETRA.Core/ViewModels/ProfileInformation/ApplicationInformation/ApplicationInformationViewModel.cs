/*
 * Backs the application information screen. Initialize fills the app version, a flag saying
 * whether a newer version exists, a company text stamped with the current year, and a fixed list
 * of support contacts. Every command is created with the parallel wrapper and either acts on a
 * contact or navigates elsewhere. One of them opens a hidden settings screen only after repeated
 * taps, using a click counter kept on this instance.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation
{
    public class ApplicationInformationViewModel : BaseViewModel
    {
        #region Services

        private readonly IPlatformService _platformService;
        private readonly IVersionsService _versionsService;
        private readonly IProfileService _profileService; 

        #endregion


        #region Properties

        /// <summary>
        /// Counts taps toward the hidden settings screen and is reset only when that screen is
        /// opened. It is not persisted, so a new instance starts again from zero.
        /// </summary>
        private int _clicksCount;

        private string _version;
        public string Version
        {
            get => _version;
            set => SetProperty(ref _version, value);
        }

        private string _companyInfo;
        public string CompanyInfo
        {
            get => _companyInfo;
            set => SetProperty(ref _companyInfo, value);
        }

        private List<UserContactPOCO> _supportContacts;
        public List<UserContactPOCO> SupportContacts
        {
            get => _supportContacts;
            set => SetProperty(ref _supportContacts, value);
        }


        private bool _newVersionAvailable;
        public bool NewVersionAvailable
        {
            get => _newVersionAvailable;
            set => SetProperty(ref _newVersionAvailable, value);
        }

        #endregion


        #region Commands

        public ICommand SelectSupportContactCommand { get; }

        public ICommand OpenPrivacyPolicyCommand { get; }

        public ICommand NavigateToSecretSettingsCommand { get; }

        public ICommand WriteToSupportCommand { get; }

        public ICommand OpenVersionsHistoryCommand { get; }

        public ICommand OpenNewVersionCommand { get; }

        #endregion

        public ApplicationInformationViewModel(IPlatformService platformService,
            IVersionsService versionsService,
            IProfileService profileService)
        {
            _platformService = platformService;
            _versionsService = versionsService;
            _profileService = profileService;

            SelectSupportContactCommand = ServerCommandWrapperService.GetParallelCommand<UserContactPOCO>(SelectSupportContact);
            OpenPrivacyPolicyCommand = ServerCommandWrapperService.GetParallelCommand(OpenPrivacyPolicy);
            WriteToSupportCommand = ServerCommandWrapperService.GetParallelCommand(WriteToSupport);
            NavigateToSecretSettingsCommand = ServerCommandWrapperService.GetParallelCommand(NavigateToSecretSettings);
            OpenVersionsHistoryCommand = ServerCommandWrapperService.GetParallelCommand(OpenVersionsHistory);
            OpenNewVersionCommand = ServerCommandWrapperService.GetParallelCommand(OpenNewVersion);
        }


        #region Methods

        public override Task Initialize()
        {
            Version = _platformService.VersionApp;
            // Inverts the versions service flag, so the "new version" option shows only when the
            // current version is not the latest.
            NewVersionAvailable = !_versionsService.IsCurrentVersionLatest;
            // The translated template gets the current year as its only format argument, so a
            // template such as "© {0}" becomes "© " followed by the year at run time.
            CompanyInfo = string.Format(Translator.GetText("ApplicationInformation.CompanyInfoString"), DateTime.Now.Year);

            // A fixed list built in code: two work phone numbers and one email address, with
            // nothing loaded from the server.
            SupportContacts = new List<UserContactPOCO>()
            {
                new UserContactPOCO { Type = UserContactType.PHONE, PhoneType = PhoneType.WORK, Value = "+38 000 000 00 01" },
                new UserContactPOCO { Type = UserContactType.PHONE, PhoneType = PhoneType.WORK, Value = "+38 000 000 00 02" },
                new UserContactPOCO { Type = UserContactType.EMAIL, Value = "support@company.example" },
            };
            
            return base.Initialize();
        }

        /// <summary>
        /// Ignores contacts with a blank value. EMAIL entries open the mail composer, and every
        /// other type is treated as a phone number and dialed after RawPhoneNumber reformats it.
        /// The platform service is resolved from the container here rather than taken from the
        /// injected field.
        /// </summary>
        private void SelectSupportContact(UserContactPOCO item)
        {
            if (string.IsNullOrWhiteSpace(item.Value))
                return;

            if (item.Type == UserContactType.EMAIL)
                Mvx.IoCProvider.Resolve<IPlatformService>().SendEmail(item.Value);
            else
                Mvx.IoCProvider.Resolve<IPlatformService>().Call(item.Value.RawPhoneNumber());
        }

        private async Task OpenPrivacyPolicy()
        {
            await NavigationService.Navigate<Authorization.PrivacyPolicyViewModel>();
        }

        private async Task WriteToSupport()
        {
            await NavigationService.Navigate<SendMessageToSupportViewModel>();
        }

        private async Task OpenNewVersion()
        {
            // Passes the profile's current version. When no profile is loaded, the parameter
            // carries a null version.
            await NavigationService.Navigate<Notifications.VersionViewModel, ViewModelParameter>(new(new VersionViewModelParameter { Version = _profileService.Profile?.CurrentVersion }));
        }

        private async Task OpenVersionsHistory()
        {
            await NavigationService.Navigate<VersionHistoryViewModel>();
        }

        /// <summary>
        /// The first ten taps only raise the counter from 0 to 10. The eleventh finds it at 10,
        /// resets it to 0 and navigates, so each visit takes eleven taps.
        /// </summary>
        private async Task NavigateToSecretSettings()
        {
            if (_clicksCount < 10)
            {
                _clicksCount++;
                return;
            }

            _clicksCount = 0;

            await NavigationService.Navigate<SystemInfo.SecretSettingsViewModel>();
        }

        #endregion
    }
}
