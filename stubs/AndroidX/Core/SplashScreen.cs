// Stand-in of the AndroidX libraries (core-splashscreen), written for this project: the launch screen, which here
// has nothing to show before the activity's own content.
namespace AndroidX.Core.SplashScreen
{
    public sealed partial class SplashScreen : Java.Lang.Object
    {
        private SplashScreen()
        {
        }

        public static SplashScreen InstallSplashScreen(Android.App.Activity activity) => new SplashScreen();
    }
}
