/*
 * Runs a view model through MvvmCross navigation in a fresh container. The container holds a real
 * notification hub, command wrapper, messenger and navigation service, plus a locator double that
 * creates the Screen. Screen records the parameter it is prepared with, whether IsBusy was set
 * inside a wrapped save, and how many times SyncData ran. The test then checks that a socket
 * Connected event leads to a sync before ViewDestroy and not after it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    /// <summary>
    /// The test assigns the static Mvx.IoCProvider, so tests in this collection must not run
    /// alongside other collections, which could swap the container mid-test.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class ContainerCollection
    {
        public const string Name = "Common container";
    }

    [Collection(ContainerCollection.Name)]
    public class BaseViewModelTests
    {
        public class Screen : BaseViewModel
        {
            public string Parameter { get; private set; }

            public int Syncs { get; private set; }

            public bool BusyDuringAction { get; private set; }

            public override void Prepare(ViewModelParameter parameter)
            {
                base.Prepare(parameter);
                Parameter = parameter.Deserialize<string>();
            }

            /// <summary>
            /// The wrapped action reads IsBusy while it runs. This lets the test see busy set
            /// inside the action and cleared after Save completes.
            /// </summary>
            public Task Save() => ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(() =>
            {
                BusyDuringAction = IsBusy;
                return Task.CompletedTask;
            });

            /// <summary>
            /// Each sync is counted. The test expects exactly one: from the socket event before
            /// ViewDestroy.
            /// </summary>
            protected override Task SyncData()
            {
                Syncs++;
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Always reports a connection, so the wrapper's connectivity check lets Save run. This
        /// class never raises Connected.
        /// </summary>
        private class Online : IConnectivityService
        {
            public bool IsConnected => true;

            public event EventHandler<Xamarin.Essentials.ConnectivityChangedEventArgs> Connected;
        }

        [Fact]
        public async Task A_screen_takes_its_parameter_shows_busy_while_saving_and_resyncs_until_destroyed()
        {
            // A new, empty container keeps registrations made by other tests out of this one.
            Mvx.IoCProvider = new MvxIoCContainer();
            var hub = new NotificationHubService();
            Mvx.IoCProvider.RegisterSingleton<INotificationHubService>(hub);
            var userInteraction = Double<IUserInteractionService>.With();
            Mvx.IoCProvider.RegisterSingleton(userInteraction);
            // The wrapper gets the always-online fake and the same user-interaction double that is
            // registered above.
            Mvx.IoCProvider.RegisterSingleton<IServerCommandWrapperService>(
                new ServerCommandWrapperService(new Online(), userInteraction, NullLogger<ServerCommandWrapperService>.Instance));
            Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            var navigation = new MvxNavigationService();
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(navigation);
            Screen screen = null;
            // The locator double answers Load by creating a Screen and keeping it in screen, so
            // the test can reach the instance that navigation created.
            Mvx.IoCProvider.RegisterSingleton<MvvmCross.ViewModels.IMvxViewModelLocator>(
                Double<MvvmCross.ViewModels.IMvxViewModelLocator>.With(("Load", _ => screen = new Screen())));

            // Navigation hands this parameter to Screen.Prepare, which makes Parameter
            // "apartment-1".
            await navigation.Navigate<Screen, ViewModelParameter>(new ViewModelParameter("apartment-1"));
            await screen.Save();
            hub.SocketChanged(SocketStatus.Connected);
            screen.ViewDestroy();
            // This second Connected event comes after ViewDestroy and must not raise Syncs above
            // 1.
            hub.SocketChanged(SocketStatus.Connected);

            Assert.Equal("apartment-1", screen.Parameter);
            Assert.True(screen.BusyDuringAction);
            Assert.False(screen.IsBusy);
            Assert.Equal(1, screen.Syncs);
        }
    }
}
