/*
 * Lets the shared core reach the device without platform code: the read-only properties describe
 * the device, the app and its locale, while the void methods each hand an action over to the
 * system.
 */
using System.Globalization;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Authorization.Enums;

namespace VALBETRA.Core.PlatformAbstractions
{
    /// <summary>
    /// The device and the app on it: identity, version, and the system actions (links, calls, mail, settings).
    /// </summary>
    public interface IPlatformService
    {
        CultureInfo GetPreferredCulture();

        ClientId ClientId { get; }

        ClientType ClientType { get; }

        string UniqueDeviceId { get; }

        DevicePlatform Platform { get; }

        void OpenUrlLink(string url);

        void CopyText(string text);

        bool IsAppInForeground { get; }

        bool IsAppRunning { get; }

        void RateApp();

        string VersionApp { get; }

        string Local { get; }

        string DefaultCountryISO { get; }

        string StoreLink { get; }

        string GetCountryName(string code);

        void SendEmail(string email);

        void Call(string phoneNumber);

        void HideApp();

        /// <summary>
        /// Takes the version string from the server and answers with a bool, leaving the comparison
        /// to each platform.
        /// </summary>
        bool IsNewVersion(string versionFromServer);

        void OpenNotificationSettings();

        void OpenLimitedLibraryPicker();
    }
}
