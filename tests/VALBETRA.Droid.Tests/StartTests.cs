using System;
using System.IO;
using System.Threading;
using Android.App;
using Backend;
using Microsoft.Data.Sqlite;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Start;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Authorization;
using Xunit;

namespace VALBETRA.Droid.Tests
{
    /// <summary>
    /// The program's start as Android runs it, through the start program's touch screen: MainApplication, the launcher
    /// activity, Setup, App and AppStart, on a device folder of the test's own, against the backend's stand-in.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string _device = Path.Combine(Path.GetTempPath(), "valbetra-device-" + Guid.NewGuid().ToString("N"));
        private readonly BackendServer _backend = BackendServer.Start("http://127.0.0.1:0");
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        private static IMvxViewModel Shown => (ActivityThread.TopActivity as IMvxView)?.ViewModel;

        [Fact]
        public void The_first_start_shows_the_welcome_screen_and_the_next_start_the_sign_in()
        {
            var screen = TouchScreen.Start(_backend.BaseUri, _device);
            Assert.IsType<WelcomeScreenViewModel>(Shown);
            screen.Touch("tap open_authorization");
            Assert.IsType<AuthorizationViewModel>(Shown);

            Stop();
            TouchScreen.Start(_backend.BaseUri, _device);
            Assert.IsType<AuthorizationViewModel>(Shown);
        }

        [Fact]
        public void Signing_in_asks_the_backend_given_to_the_start_and_the_next_start_opens_the_main_screen()
        {
            var screen = TouchScreen.Start(_backend.BaseUri, _device);
            screen.Touch("tap open_authorization");
            screen.Touch("type phone_number 501112233");
            screen.Touch("tap login_button");

            // The backend knows the neighbour and that they have a password.
            Assert.IsType<InputPasswordViewModel>(Shown);
            screen.Touch("type password neighbour1");
            screen.Touch("tap login_button");
            Assert.IsType<MainViewModel>(Shown);

            Stop();
            TouchScreen.Start(_backend.BaseUri, _device);
            Assert.IsType<MainViewModel>(Shown);
        }

        /// <summary>Ends the app's process: its activities, its container and its setup.</summary>
        private static void Stop()
        {
            ActivityThread.Reset();
            Mvx.IoCProvider = new MvxIoCContainer();
            MvxAndroidSetupSingleton.Reset();
            SqliteConnection.ClearAllPools();
        }

        public void Dispose()
        {
            Stop();
            _backend.Dispose();
            Android.OS.Environment.DeviceRoot = null;
            SynchronizationContext.SetSynchronizationContext(_context);
            Directory.Delete(_device, true);
        }
    }
}
