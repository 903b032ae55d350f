/*
 * Keeps two flags, whether the user is authorized and whether the welcome has been viewed, in
 * memory, and writes each change through to the settings store. Both flags are read from settings
 * once in the constructor, with false as the default. After that, reads come from the cached
 * fields.
 */
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Authorization.Interfaces;

namespace VALBETRA.Core.Units.Authorization.Implementation
{
    public class AuthorizationService : IAuthorizationService
    {
        private readonly ISettingsBaseService _settingsBaseService;

        private bool _isWelcomeViewed;
        private bool _isAutorized;

        public AuthorizationService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;

            // The setting keys read here must match the keys written in the setters below, or
            // values written in one run would not be read back in the next.
            _isAutorized = _settingsBaseService.Get(false, "IsAutorized");
            _isWelcomeViewed = _settingsBaseService.Get(false, "IsWelcomeViewed");
        }

        public bool IsWelcomeViewed
        {
            get
            {
                return _isWelcomeViewed;
            }
            set
            {
                _isWelcomeViewed = value;
                _settingsBaseService.Set(value, "IsWelcomeViewed");
            }
        }

        public bool IsAutorized
        {
            get
            {
                return _isAutorized;
            }
            set
            {
                _isAutorized = value;
                _settingsBaseService.Set(value, "IsAutorized");
            }
        }

        /// <summary>
        /// Goes through the IsAutorized setter, so the cleared flag is also written to settings;
        /// IsWelcomeViewed is left unchanged.
        /// </summary>
        public void LogOut()
        {
            IsAutorized = false;
        }
    }
}
