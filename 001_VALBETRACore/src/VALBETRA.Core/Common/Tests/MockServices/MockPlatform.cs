/*
 * Implements IPlatformService with constant answers and no-op actions, so core code can run
 * without a device. Identity values such as client, platform and device id are fixed, app state
 * always reports foreground and running, lookups return empty strings, and IsNewVersion always
 * reports false.
 */
using System.Globalization;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.Common.Tests.MockServices
{
    public class MockPlatform : IPlatformService
    {
        public CultureInfo GetPreferredCulture()
        {
            // Follows the running thread's culture, so the result depends on the machine that runs
            // the tests.
            return CultureInfo.CurrentCulture;
        }

        public ClientId ClientId => ClientId.osbb_client_mobile;

        public ClientType ClientType => ClientType.iOS;

        public string UniqueDeviceId => "a4b28a17-3164-4236-8e1b-ab69dbb95f9b";

        public DevicePlatform Platform => DevicePlatform.Ios;

        /// <summary>
        /// Each void member here returns at once, so calls that would open, copy, mail, dial or
        /// rate have no effect.
        /// </summary>
        public void OpenUrlLink(string url)
        {
            return;
        }

        public void CopyText(string text)
        {
            return;
        }

        public bool IsAppInForeground => true;

        public bool IsAppRunning => true;

        public void RateApp()
        {
            return;
        }

        public string VersionApp => "1.0";

        public string Local => "UK-ua";

        public string DefaultCountryISO => "UK";

        public string StoreLink => string.Empty;

        public string GetCountryName(string code)
        {
            return string.Empty;
        }

        public void SendEmail(string email)
        {
            return;
        }

        public void Call(string phoneNumber)
        {
            return;
        }

        public void HideApp()
        {
            return;
        }

        public bool IsNewVersion(string versionFromServer)
        {
            return false;
        }

        public void OpenNotificationSettings()
        {
            return;
        }

        public void OpenLimitedLibraryPicker()
        {
            return;
        }
    }
}
