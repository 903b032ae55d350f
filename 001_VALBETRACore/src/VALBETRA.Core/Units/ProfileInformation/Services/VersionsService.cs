/*
 * Compares the version reported in the cached profile with the running app through the platform
 * service, and lets the user skip one version. The skipped version is saved in the settings store
 * and keeps HasNewVersion false until the profile reports a different version.
 */
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.Units.ProfileInformation.Services
{
    public class VersionsService : IVersionsService
    {
        private readonly IProfileService      _profileService;
        private readonly IPlatformService     _platformService;
        private readonly ISettingsBaseService _settingsBaseService;
        private          string               _lastSkippedVersion;

        public VersionsService(IProfileService profileService, IPlatformService platformService,
                               ISettingsBaseService settingsBaseService)
        {
            _profileService     = profileService;
            _platformService    = platformService;
            _settingsBaseService = settingsBaseService;
            _lastSkippedVersion = _settingsBaseService.Get<string>(null, nameof(LastSkippedVersion));
        }
        
        /// <summary>
        /// With no profile, null is passed to the platform check.
        /// </summary>
        public bool IsCurrentVersionLatest => !_platformService.IsNewVersion(_profileService.Profile?.CurrentVersion);
        
        /// <summary>
        /// With no profile and nothing skipped, both sides are null and compare equal, so
        /// HasNewVersion is false whatever the platform check says.
        /// </summary>
        public bool HasNewVersion => _platformService.IsNewVersion(_profileService.Profile?.CurrentVersion)
                                  && LastSkippedVersion != _profileService.Profile?.CurrentVersion;

        public bool IsNewVersion(string version) => _platformService.IsNewVersion(version);

        private string LastSkippedVersion
        {
            get => _lastSkippedVersion;
            set
            {
                _lastSkippedVersion = value;
                _settingsBaseService.Set(value, nameof(LastSkippedVersion));
            }
        }

        /// <summary>
        /// Records whatever version the profile reports now, or null if there is no profile.
        /// </summary>
        public void SkipCurrentVersion() => LastSkippedVersion = _profileService.Profile?.CurrentVersion;
    }
}
