/*
 * Registers the network and authorization services used by tests in the static ServiceLocator. One
 * RestClientService is created first because PublicRestApiService takes it. That
 * PublicRestApiService is then passed to both AuthorizationApiService and TokenApiService, so all
 * of them share one client.
 */
using VALBETRA.Core.Units.Authorization.API.Implementation;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Network.Rest.Services;
using VALBETRA.Core.Units.Network.Services;

namespace VALBETRA.Core.Common.Tests
{
    public class TestsSetup
    {
        public TestsSetup()
        {
            
        }

        public void Setup()
        {
            SetupServiceLocators();
        }

        void SetupServiceLocators()
        {
            var restClientService = new RestClientService();
            // The interface type given here is the key that callers must pass to Resolve.
            ServiceLocator.RegisterService<Units.Network.Interfaces.IRestClientService, RestClientService>(restClientService);

            var publicRestApiService = new PublicRestApiService(restClientService);
            ServiceLocator.RegisterService<Units.Network.Rest.Interfaces.IPublicRestApiService, PublicRestApiService>(publicRestApiService);
            ServiceLocator.RegisterService<IAuthorizationApiService, AuthorizationApiService>(new AuthorizationApiService(publicRestApiService));

            var mockSetting = new Tests.MockServices.MockSettingsBase();
            var tokenApiService = new TokenApiService(publicRestApiService);
            var mockPlatform = new Tests.MockServices.MockPlatform();
            var notificationHubService = new Services.NotificationHubService();

            // Registered last, and it is also built on the shared publicRestApiService.
            ServiceLocator.RegisterService<ITokenApiService, TokenApiService>(new TokenApiService(publicRestApiService));
        }
    }
}
