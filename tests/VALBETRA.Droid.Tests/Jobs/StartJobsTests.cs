using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Authorization;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The program's start as Android runs it, through the start program's touch screen: MainApplication, the launcher
    /// activity, Setup, App and AppStart, on a device folder of the test's own, against the backend's stand-in.
    /// </summary>
    public class StartJobsTests
    {
        [Fact]
        public void The_first_start_shows_the_welcome_screen_the_next_the_sign_in_and_once_signed_in_the_main_screen()
        {
            using var host = JobHost.FirstStart();
            // The welcome screen is shown only on the very first start.
            Assert.IsType<WelcomeScreenViewModel>(JobHost.Shown);
            host.Screen.Touch("tap open_authorization");
            Assert.IsType<AuthorizationViewModel>(JobHost.Shown);

            // Once the welcome screen is passed, a restart opens the sign-in directly.
            host.Restart();
            Assert.IsType<AuthorizationViewModel>(JobHost.Shown);
            host.SignIn();

            // A signed-in user restarts straight into the main screen.
            host.Restart();
            Assert.IsType<MainViewModel>(JobHost.Shown);
        }
    }
}
