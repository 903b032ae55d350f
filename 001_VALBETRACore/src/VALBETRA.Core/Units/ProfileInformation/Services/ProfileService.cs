/*
 * Keeps the current user profile in memory and copies every assignment to the settings store under
 * the key Profile, so the cached value lasts across restarts. Server reads and writes go through
 * the profile API. Each successful update or sync raises ProfileChanged on the internal
 * notification hub. Photo changes first upload the file, then reuse UpdateProfile with the new
 * avatar link; removing a photo clears the link the same way.
 */
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;
using MvvmCross;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class ProfileService : IProfileService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IProfileApiService _profileApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private Profile _profile;

        public ProfileService(ISettingsBaseService settingsBaseService, IProfileApiService profileApiService,
                              IInternalNotificationHubService internalNotificationHubService)
        {
            _settingsBaseService = settingsBaseService;
            _profileApiService = profileApiService;
            _internalNotificationHubService = internalNotificationHubService;
            // Starts from the stored profile, or from null when nothing has been saved yet.
            _profile = _settingsBaseService.Get<Profile>(null, nameof(Profile));
        }

        public Profile Profile
        {
            get => _profile;
            // The setter is private, so every change passes through here and memory and settings
            // stay in step.
            private set
            {
                _profile = value;
                _settingsBaseService.Set(value, nameof(Profile));
            }
        }

        /// <summary>
        /// Needs a loaded profile; if Profile is null, setting ShowDemo throws a
        /// NullReferenceException. Assigning the same instance back is what saves the change.
        /// </summary>
        public void HideDemo()
        {
            Profile profile = Profile;
            profile.ShowDemo = false;
            Profile         = profile;
        }

        public async Task<TryResult<Profile>> GetProfileFromServer()
        {
            TryApiResult<Profile> operationResult = await _profileApiService.GetProfile();

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<Profile>();
            }

            // Stores and saves the server copy but raises no notification; SyncProfile adds that
            // step.
            Profile = operationResult.Result;
            return TryResult.Create(true, operationResult.Result);
        }

        public async Task<bool> SyncProfile()
        {
            TryResult<Profile> serviceResult = await GetProfileFromServer();

            if (!serviceResult.OperationSucceeded)
            {
                return false;
            }
            _internalNotificationHubService.ProfileChanged();
            return true;
        }

        public async Task<TryResult<string>> UpdateProfile(Profile profile)
        {
            TryApiResult<Network.Enums.ResponseStatus> operationResult = await _profileApiService.UpdateProfile(profile);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // The local copy is replaced only after the server has accepted the update.
            Profile = profile;
            _internalNotificationHubService.ProfileChanged();
            return TryResult.Create(true, operationResult.ErrorKey);

        }

        public async Task<TryResult<string>> UpdatePhoto(string filePath)
        {
            // The file sender is taken from the MvvmCross container at call time rather than
            // injected, and the upload is started with no cancellation.
            TryResult<File> sendFileResult = await Mvx.IoCProvider.Resolve<IFilesSendService>()
                                            .AttemptSendFileToServer(filePath, CancellationToken.None);

            if (!sendFileResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<string>();
            }

            // The avatar link is written onto the same instance the service holds, before the
            // server call is made.
            Profile profile = Profile;
            profile.AvatarLink = sendFileResult.Result.Link;

            return await UpdateProfile(profile);
        }

        public Task<TryResult<string>> RemovePhoto()
        {
            Profile profile = Profile;
            profile.AvatarLink = string.Empty;
            return UpdateProfile(profile);
        }

        /// <summary>
        /// Clearing the profile also saves null to the settings store.
        /// </summary>
        public void LogOut()
        {
            Profile = null;
        }
    }
}
