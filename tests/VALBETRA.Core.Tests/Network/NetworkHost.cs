using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.IoC;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Tests.MockServices;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Interfaces;
using Xunit;

namespace VALBETRA.Core.Tests.Network
{
    [CollectionDefinition(NetworkHost.Collection, DisableParallelization = true)]
    public class NetworkCollection
    {
    }

    /// <summary>
    /// A fresh container holding every "...Service" class of the core, as App.Initialize registers them, with the
    /// project's mocks and test doubles for the device, the app's screens and the web socket
    /// </summary>
    public static class NetworkHost
    {
        public const string Collection = "Network, shared container";

        public static void Start()
        {
            Mvx.IoCProvider = new MvxIoCContainer();
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(LoggerFactory.Create(_ => { }));
            Mvx.IoCProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            typeof(ServerUrlFactory).Assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            Use<IPlatformService>(new MockPlatform());
            Use<ISettingsBaseService>(new MockSettingsBase());
            Use(Double<IBaseEncodingService>.With());
            Use(Double<IAppCenterLoggingService>.With());
            Use(Double<IInternalNotificationHubService>.With());
            Use(Double<IApplicationUpdateService>.With());
            Use(Double<ISocketAdapterService>.With());
            Use(Double<INativeFileUploaderService>.With());
        }

        public static void Use<T>(T service) where T : class => Mvx.IoCProvider.RegisterSingleton(service);
    }
}
