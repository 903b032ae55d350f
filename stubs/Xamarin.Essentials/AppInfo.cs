// Stand-in for the Xamarin.Essentials package, written for this project. A desktop process has no
// system settings screen for the app: the request shows nothing.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static void ShowSettingsUI()
        {
        }
    }
}
