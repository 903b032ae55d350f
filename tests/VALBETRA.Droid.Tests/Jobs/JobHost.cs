using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Backend;
using Microsoft.Data.Sqlite;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Start;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Interfaces;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// A job's world: the backend's stand-in, and the app started on a device folder of its own through the start
    /// program's touch screen, signed in as the seeded neighbour (+380501112233) unless asked otherwise.
    /// </summary>
    public sealed class JobHost : IDisposable
    {
        /// <summary>
        /// Kept without the country code, as it is typed into the sign-in field.
        /// </summary>
        public const string NeighbourPhone = "501112233";
        public const string NeighbourPassword = "neighbour1";

        /// <summary>
        /// A fresh folder per host keeps the app's stored data apart between jobs; Restart reuses
        /// it on purpose.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "valbetra-job-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction so that Dispose can put back the context the test ran on.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        private JobHost()
        {
            // Port 0 lets the system choose a free port, which is why callers read BaseUri rather
            // than a fixed address.
            Backend = BackendServer.Start("http://127.0.0.1:0", TextWriter.Null);
        }

        public BackendServer Backend { get; }

        public TouchScreen Screen { get; private set; }

        /// <summary>The view model of the top activity.</summary>
        public static IMvxViewModel Shown => (ActivityThread.TopActivity as IMvxView)?.ViewModel;

        /// <summary>The text of the shown view with this id name.</summary>
        public string Text(string id) => (Screen.Find(id) as Android.Widget.TextView)?.Text;

        /// <summary>Pumps the app's main looper until the condition holds (what comes over the socket or after a screen's pause comes on its own), at most ten seconds.</summary>
        public bool Until(Func<bool> condition)
        {
            // 100 rounds of 100 ms is about ten seconds. The condition is checked once more after
            // the loop, so the result reflects the last pump.
            for (var wait = 0; wait < 100 && !condition(); wait++)
            {
                Thread.Sleep(100);
                Screen.Pump();
            }
            return condition();
        }

        /// <summary>The app on the welcome screen of a first start.</summary>
        public static JobHost FirstStart()
        {
            var host = new JobHost();
            host.Screen = TouchScreen.Start(host.Backend.BaseUri, host._device);
            return host;
        }

        /// <summary>The app on its main screen, signed in by password.</summary>
        public static JobHost SignedIn(string phone = NeighbourPhone, string password = NeighbourPassword)
        {
            var host = FirstStart();
            host.Screen.Touch("tap open_authorization");
            host.SignIn(phone, password);
            return host;
        }

        /// <summary>Signs in by password from the sign-in screen.</summary>
        public void SignIn(string phone = NeighbourPhone, string password = NeighbourPassword)
        {
            // login_button is tapped twice: the screen asks for the phone first, then for the
            // password.
            Screen.Touch("type phone_number " + phone);
            Screen.Touch("tap login_button");
            Screen.Touch("type password " + password);
            Screen.Touch("tap login_button");
        }

        /// <summary>What another seeded user does on a device of their own: a call of the backend's route with their token.</summary>
        public void AsUser(string userId, HttpMethod method, string route, object body = null)
        {
            var world = Backend.World;
            using var client = new HttpClient();
            var request = new HttpRequestMessage(method, Backend.BaseUri + "/" + route)
            {
                Content = body == null ? null : new StringContent(Json.Write(body), Encoding.UTF8, "application/json"),
            };
            // The token comes straight from the backend's world, so the other user never signs in
            // through the app.
            request.Headers.Add(SettingUriService.SecureHeader, SettingUriService.Bearer + " " + world.IssueTokens(world.UserById(userId)).Access);
            // A failed call throws here, so the job stops at the setup step rather than at a later
            // assertion.
            client.Send(request).EnsureSuccessStatusCode();
        }

        /// <summary>Ends the app's process and starts it again on the same device.</summary>
        public void Restart()
        {
            // The old process state is cleared first, so the new start builds a fresh container
            // and setup.
            Stop();
            Screen = TouchScreen.Start(Backend.BaseUri, _device);
        }

        /// <summary>
        /// Works on process-wide state, so it is static and runs before every restart and at
        /// disposal.
        /// </summary>
        private static void Stop()
        {
            // the process ends: its sockets close with it rather than reconnecting to a backend that is gone
            if (Mvx.IoCProvider?.CanResolve<ISocketAdapterService>() == true)
                Task.Run(() => Mvx.IoCProvider.Resolve<ISocketAdapterService>().CloseAsync()).Wait();
            if (Mvx.IoCProvider?.CanResolve<IAuthorizationSocketAdapterService>() == true)
                Task.Run(() => Mvx.IoCProvider.Resolve<IAuthorizationSocketAdapterService>().CloseAsync()).Wait();
            ActivityThread.Reset();
            // An empty container makes the next start register everything again instead of reusing
            // the ended process's services.
            Mvx.IoCProvider = new MvxIoCContainer();
            MvxAndroidSetupSingleton.Reset();
            // Pooled connections could keep the database file open, which would get in the way of
            // the next start and of deleting the folder.
            SqliteConnection.ClearAllPools();
        }

        public void Dispose()
        {
            // The app's sockets are closed before the backend they talk to is disposed.
            Stop();
            Backend.Dispose();
            // Process-wide settings go back to null so that the next job does not inherit this
            // device.
            Android.OS.Environment.DeviceRoot = null;
            System.Environment.SetEnvironmentVariable("VALBETRA_LOCATION", null);
            SynchronizationContext.SetSynchronizationContext(_context);
            // The folder exists only if the app wrote something to it.
            if (Directory.Exists(_device)) Directory.Delete(_device, true);
        }
    }
}
