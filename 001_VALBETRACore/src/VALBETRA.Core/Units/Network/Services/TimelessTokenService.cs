/*
 * Holds the long-lived timeless token in memory and in persisted settings under the key
 * "TimelessToken", and keeps the logging service's user id in step with it.
 */
namespace VALBETRA.Core.Units.Network.Services
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.PlatformAbstractions;
    using VALBETRA.Core.Units.Network.Interfaces;
    using VALBETRA.Core.Units.Network.Models;

    public class TimelessTokenService : ITimelessTokenService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IAppCenterLoggingService _appCenterLoggingService;
        private JWToken _timelessToken;

        public TimelessTokenService(
            ISettingsBaseService settingsBaseService, IAppCenterLoggingService appCenterLoggingService)
        {
            _settingsBaseService = settingsBaseService;
            _appCenterLoggingService = appCenterLoggingService;

            // Loaded once at construction; the user id is set only when a stored token is found.
            _timelessToken = _settingsBaseService.Get<JWToken>(null, nameof(TimelessToken));
            if (_timelessToken != null)
            {
                _appCenterLoggingService.SetUserId(TimelessToken.UserId);
            }
        }

        public JWToken TimelessToken
        {
            get => _timelessToken;
            // Setting null stores null and sets the logging user id to an empty string.
            set
            {
                _timelessToken = value;
                _appCenterLoggingService.SetUserId(value?.UserId ?? string.Empty);
                _settingsBaseService.Set(value, nameof(TimelessToken));
            }
        }
    }
}
