/*
 * Chooses the backend the app talks to. The selected ServerEnvironment is persisted through the
 * settings base service, and InitServerEnvironment writes the matching REST and WebSocket base
 * addresses into the static SettingUriService. The constructor only reads the saved environment,
 * so InitSettings or ChangeEnvironment must run before SettingUriService addresses are used. A
 * non-empty VALBETRA_BACKEND process variable overrides whatever the switch picked.
 */
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings.Enums;
using VALBETRA.Core.Settings.Interfaces;

namespace VALBETRA.Core.Settings.Implementations
{
    public class SecretSettingsService : ISecretSettingsService
    {
        private readonly ISettingsBaseService _settingsBaseService;

        private const string DevUri = @"https://api.dev.residents.example";

        private const string DevWsUri = @"wss://api.dev.residents.example";

        private const string QaUri = @"https://api.qa.residents.example";

        private const string QaWsUri = @"wss://api.qa.residents.example";

        private const string ProdUri = @"https://api.residents.example";

        private const string ProdWsUri = @"wss://api.residents.example";

        private ServerEnvironment _currentEnvironment;

        public ServerEnvironment DefaultEnvironment => ServerEnvironment.Production;

        public SecretSettingsService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;
            // The stored value is keyed by the property name, and Production is used when nothing
            // has been saved yet.
            _currentEnvironment = _settingsBaseService.Get(DefaultEnvironment, nameof(CurrentEnvironment));
        }

        public ServerEnvironment CurrentEnvironment
        {
            get => _currentEnvironment;
            // The private setter keeps the cached field and the persisted store in step.
            private set
            {
                _currentEnvironment = value;
                _settingsBaseService.Set(value, nameof(CurrentEnvironment));
            }
        }

        public void InitSettings()
        {
            InitServerEnvironment();
        }

        public void ChangeEnvironment(ServerEnvironment serverEnvironment)
        {
            // The choice is persisted first and the addresses are rebuilt right after, so
            // SettingUriService follows the new environment at once.
            CurrentEnvironment = serverEnvironment;
            InitServerEnvironment();
        }

        private void InitServerEnvironment()
        {
            // A value outside these three cases leaves the previous base addresses untouched.
            switch (CurrentEnvironment)
            {
                case ServerEnvironment.Development:
                    SettingUriService.BaseUri = DevUri;
                    SettingUriService.BaseWsUri = DevWsUri;
                    break;
                case ServerEnvironment.Release:
                    SettingUriService.BaseUri = QaUri;
                    SettingUriService.BaseWsUri = QaWsUri;
                    break;
                case ServerEnvironment.Production:
                    SettingUriService.BaseUri = ProdUri;
                    SettingUriService.BaseWsUri = ProdWsUri;
                    break;
            }

            // a run or a test on this machine points the app at the backend it gives (VALBETRA_BACKEND, see README)
            var backend = System.Environment.GetEnvironmentVariable("VALBETRA_BACKEND")?.TrimEnd('/');
            if (!string.IsNullOrEmpty(backend))
            {
                SettingUriService.BaseUri = backend;
                SettingUriService.BaseWsUri = "ws" + backend.Substring(4);
            }
        }
    }
}
