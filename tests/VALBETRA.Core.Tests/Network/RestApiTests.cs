using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Users.API;
using Xunit;

namespace VALBETRA.Core.Tests.Network
{
    [Collection(SignInHost.Collection)]
    public class RestApiTests
    {
        [Fact]
        public void Public_and_private_urls_hold_the_api_the_command_and_each_argument_as_a_segment()
        {
            using var server = new LoopbackServer(_ => (200, "{}"));
            SettingUriService.BaseUri = server.Address;

            // Each argument becomes its own escaped segment, so "+" appears as %2B.
            Assert.Equal($"{server.Address}/Authorization/CheckConfirmationCode/1234/%2B380501234567",
                ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization, AuthorizationApiCommand.CheckConfirmationCode, "1234", "+380501234567"));
            Assert.Equal($"{server.Address}/Users/Profile/user-1",
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, UsersApiCommand.Profile, "user-1"));
        }

        [Fact]
        public async Task A_private_get_carries_the_sessions_token()
        {
            var token = Jwt.For("user-1");
            // The answer does not depend on the request. The token is checked through the recorded
            // header.
            using var server = new LoopbackServer(request => (200, "{\"firstName\":\"Ann\"}"));
            var api = StartSession(server, token, "refresh-1");

            var result = await api.TryGetAsync<JObject>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, UsersApiCommand.Profile, "user-1"));

            Assert.True(result.OperationSucceeded);
            Assert.Equal("Ann", (string)result.Result["firstName"]);
            var request = Assert.Single(server.Requests);
            Assert.Equal(("GET", "/Users/Profile/user-1", $"Bearer {token}"), (request.Method, request.Path, request.Authorization));
        }

        [Fact]
        public async Task A_private_get_refused_for_an_expired_token_renews_it_and_is_made_once_more()
        {
            var fresh = Jwt.For("user-1");
            // A refresh succeeds only with "refresh-1", and the profile only with the fresh token.
            // Every other request gets 401 token_expired.
            using var server = new LoopbackServer(request => request.Path switch
            {
                "/Authorization/RefreshToken" when (string)JObject.Parse(request.Body)["refreshToken"] == "refresh-1" =>
                    (200, new JObject { ["accessToken"] = fresh, ["refreshToken"] = "refresh-2" }.ToString()),
                "/Users/Profile/user-1" when request.Authorization == $"Bearer {fresh}" => (200, "{\"firstName\":\"Ann\"}"),
                _ => (401, "{\"message\":\"token_expired\"}")
            });
            // The server rejects "expired" like any token it does not know.
            var api = StartSession(server, "expired", "refresh-1");

            var result = await api.TryGetAsync<JObject>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, UsersApiCommand.Profile, "user-1"));

            Assert.True(result.OperationSucceeded);
            // The order is: the refused call, one refresh, then the same call again.
            Assert.Equal(new[] { "/Users/Profile/user-1", "/Authorization/RefreshToken", "/Users/Profile/user-1" },
                server.Requests.Select(x => x.Path));
            // Both tokens are replaced by those from the refresh answer.
            Assert.Equal(fresh, Mvx.IoCProvider.Resolve<ISessionService>().TempToken.Token);
            Assert.Equal("refresh-2", Mvx.IoCProvider.Resolve<ITimelessTokenService>().TimelessToken.Token);
        }

        [Fact]
        public async Task A_private_call_that_fails_again_after_renewal_reports_the_servers_error_key()
        {
            // The refresh always succeeds, and every other call is refused.
            using var server = new LoopbackServer(request => request.Path == "/Authorization/RefreshToken"
                ? (200, new JObject { ["accessToken"] = Jwt.For("user-1"), ["refreshToken"] = "refresh-2" }.ToString())
                : (401, "{\"message\":\"token_expired\"}"));
            var api = StartSession(server, "expired", "refresh-1");

            var result = await api.TryGetAsync<JObject>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, UsersApiCommand.Profile, "user-1"));

            Assert.False(result.OperationSucceeded);
            // The error key is taken from the server's "message" field.
            Assert.Equal("token_expired", result.ErrorKey);
            // One call, one refresh, one retry: a second refusal triggers no further refresh.
            Assert.Equal(3, server.Requests.Count);
        }

        private static IPrivateRestApiService StartSession(LoopbackServer server, string token, string refreshToken)
        {
            SignInHost.Start();
            SettingUriService.BaseUri = server.Address;

            // Both tokens are set on the services of the host that was just started.
            Mvx.IoCProvider.Resolve<ITimelessTokenService>().TimelessToken = new JWToken(refreshToken);
            Mvx.IoCProvider.Resolve<ISessionService>().TempToken = new JWToken(token);
            return Mvx.IoCProvider.Resolve<IPrivateRestApiService>();
        }
    }
}
