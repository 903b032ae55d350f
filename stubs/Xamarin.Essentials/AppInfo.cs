// Stand-in for the Xamarin.Essentials package, written for this project. A desktop process has no
// system settings screen for the app: the request is handed to whatever host listens for it.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static event EventHandler SettingsUIRequested;

        public static void ShowSettingsUI() => SettingsUIRequested?.Invoke(null, EventArgs.Empty);
    }
}
