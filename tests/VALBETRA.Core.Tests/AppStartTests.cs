using System;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Database.PlatformInterfaces;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Authorization;
using Xunit;

namespace VALBETRA.Core.Tests
{
    /// <summary>
    /// The program's start: App.Initialize joins every part for real, on a database in a temporary folder,
    /// and AppStart shows the first screen. Only the platform's own services (the Android side's) are doubles.
    /// </summary>
    [Collection(SignInHost.Collection)]
    public class AppStartTests : IDisposable
    {
        private readonly string _folder = Directory.CreateDirectory(
            Path.Combine(Path.GetTempPath(), "valbetra-start-" + Guid.NewGuid().ToString("N"))).FullName;

        private readonly SignInHost _host;

        public AppStartTests()
        {
            _host = SignInHost.Start();
            SignInHost.Use(Double<IDatabaseConnectionService>.With(("GetConnection", args => Path.Combine(_folder, (string)args[0]))));
            new App().Initialize();
        }

        [Fact]
        public void Initialize_creates_the_database_and_joins_every_unit()
        {
            Assert.True(File.Exists(Path.Combine(_folder, AppSettings.DatabaseName)));
            using (var context = Mvx.IoCProvider.Resolve<IDataContextService>().CreateContext())
            {
                Assert.True(context.Database.CanConnect());
            }

            Mvx.IoCProvider.Resolve<ISettingsBaseService>().Set("kept", "AppStartTestsKey");
            Assert.Equal("kept", Mvx.IoCProvider.Resolve<ISettingsBaseService>().Get<string>(null, "AppStartTestsKey"));
            Assert.NotNull(Mvx.IoCProvider.Resolve<IUsersCacheService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<IConversationCacheService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<ICommentsControllerService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<IMeetingApiService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<IProfileService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<INotificationOperationService>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<INotificationHubService>());
        }

        [Fact]
        public async Task The_first_start_shows_the_welcome_screen_and_the_next_one_the_sign_in()
        {
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
            await _host.WaitShown<WelcomeScreenViewModel>();

            Mvx.IoCProvider.Resolve<IAuthorizationService>().IsWelcomeViewed = true;
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
            await _host.WaitShown<AuthorizationViewModel>();
        }

        public void Dispose()
        {
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }
    }
}
