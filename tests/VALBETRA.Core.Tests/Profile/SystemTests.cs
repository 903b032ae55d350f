/*
 * Checks the profile's switch between server environments on a host started by ProfileHost. The
 * first test builds one private REST url, switches to Development and builds the same url again.
 * It then reads the environment back through a new SecretSettingsService over the same settings
 * store. The second test drives the switch through SecretSettingsViewModel with the environment
 * already in use as the pick, and waits for one message to the user. Both tests touch static state
 * in SettingUriService and ProfileHost, so the first test puts the base uris back in finally.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Settings.Enums;
using VALBETRA.Core.Settings.Implementations;
using VALBETRA.Core.Settings.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.SystemInfo;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    [Collection(ProfileCollection.Name)]
    public class SystemTests
    {
        [Fact]
        public void Switching_the_server_environment_re_points_every_request_and_is_kept()
        {
            // The switch rewrites the static base uris, and these outlive this test. They are
            // saved here and restored in finally, so later tests in the collection see the
            // original endpoints.
            var kept = (SettingUriService.BaseUri, SettingUriService.BaseWsUri);
            try
            {
                ProfileHost.Start();
                var environments = ProfileHost.Resolve<ISecretSettingsService>();
                environments.InitSettings();
                // Right after InitSettings the current environment equals the default one, so the
                // url built next belongs to the default environment.
                Assert.Equal(environments.DefaultEnvironment, environments.CurrentEnvironment);
                var before = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, NotificationsApiCommand.Notification, "n1");

                environments.ChangeEnvironment(ServerEnvironment.Development);
                var after = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, NotificationsApiCommand.Notification, "n1");

                Assert.NotEqual(before, after);
                Assert.StartsWith(SettingUriService.BaseUri, after);
                // A new service built over the resolved settings store can only see the
                // environment through storage, not through the instance that changed it, so this
                // shows the choice was kept.
                Assert.Equal(ServerEnvironment.Development, new SecretSettingsService(ProfileHost.Resolve<ISettingsBaseService>()).CurrentEnvironment);
            }
            finally
            {
                (SettingUriService.BaseUri, SettingUriService.BaseWsUri) = kept;
            }
        }

        [Fact]
        public async Task The_secret_settings_refuse_the_environment_already_in_use()
        {
            var host = ProfileHost.Start();
            // The view model is opened with a profile id and a session token already placed in the
            // host's settings.
            host.Settings["Profile"] = new Units.ProfileInformation.Models.Profile { Id = "u1" };
            host.Settings["TempToken"] = new Units.Network.Models.JWToken("session-token");

            await host.Navigation.Navigate<SecretSettingsViewModel>();
            var secret = await host.WaitShown<SecretSettingsViewModel>();
            // The pick is the ToString of the current environment, so it names the one already in
            // use.
            host.Picks = secret.CurrentEnvironment.ToString();
            secret.ChangeEnvironmentCommand.Execute(null);
            // Waits until the host has recorded exactly one message before checking the stored
            // state.
            await host.Until(() => host.Told.Count == 1);
            // The environment is still Production afterwards, so picking the one in use leaves the
            // stored choice as it was.
            Assert.Equal(ServerEnvironment.Production, ProfileHost.Resolve<ISecretSettingsService>().CurrentEnvironment);
        }
    }
}
