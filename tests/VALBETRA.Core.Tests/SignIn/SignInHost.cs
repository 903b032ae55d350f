/*
 * Rebuilds the one process-wide container for each test and acts as its view presenter, so
 * navigation only records the shown view models in Shown. Tests add their own doubles through Use
 * after Start, navigate, and then poll with WaitShown or WaitUntil until the asynchronous work
 * shows up. StartWithDatabase adds an empty database in a new folder on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Tests.MockServices;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Database.PlatformInterfaces;
using VALBETRA.Core.Units.Network.Interfaces;
using Xunit;

namespace VALBETRA.Core.Tests.SignIn
{
    /// <summary>
    /// Tests tagged with this collection run one after another, not in parallel.
    /// </summary>
    [CollectionDefinition(SignInHost.Collection, DisableParallelization = true)]
    public class SignInCollection
    {
    }

    /// <summary>
    /// Joins the program as App does (the application object, then every "...Service" class of the core in the
    /// container) and puts the project's own mocks and test doubles at its edges: the device, the dialogs,
    /// the push service, the web socket. Shown view models are recorded by the presenter.
    /// </summary>
    public class SignInHost : IMvxViewPresenter
    {
        public const string Collection = "Container";

        public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();

        /// <summary>
        /// Texts of the alerts and toasts shown to the user
        /// </summary>
        public List<string> Told { get; } = new List<string>();

        /// <summary>
        /// Resolved on each read, so it always follows the container of the latest Start.
        /// </summary>
        public IMvxNavigationService Navigation => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public static SignInHost Start()
        {
            // A new container drops every registration of the previous test.
            Mvx.IoCProvider = new MvxIoCContainer();
            var host = new SignInHost();
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(host);
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(LoggerFactory.Create(_ => { }));
            Mvx.IoCProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));

            _ = new App();
            // Registered as lazy singletons after the App is built; the doubles below are
            // registered later so they take over those interfaces.
            typeof(App).Assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            Mvx.IoCProvider.RegisterSingleton<IPlatformService>(new MockPlatform());
            Mvx.IoCProvider.RegisterSingleton<ISettingsBaseService>(new MockSettingsBase());
            // Toasts and alerts record their first argument in Told; an alert finishes at once
            // with null.
            Mvx.IoCProvider.RegisterSingleton(Double<IUserInteractionService>.With(
                ("ShowToast", args => host.Tell(args[0])),
                ("AlertAsync", args => Task.FromResult(host.Tell(args[0])))));
            Mvx.IoCProvider.RegisterSingleton(Double<IFileHelperService>.With());
            Mvx.IoCProvider.RegisterSingleton(Double<ICustomPermissionsService>.With());
            Mvx.IoCProvider.RegisterSingleton(Double<IPushNotificationService>.With());
            Mvx.IoCProvider.RegisterSingleton(Double<IAuthorizationSocketAdapterService>.With());
            Mvx.IoCProvider.RegisterSingleton(Double<ISocketAdapterService>.With());

            // the other platform interfaces, which only the Android side implements, answer neutral values
            foreach (var type in typeof(App).Assembly.GetTypes().Where(x => x.IsInterface && !x.ContainsGenericParameters))
            {
                if (!Mvx.IoCProvider.CanResolve(type))
                {
                    // Built by reflection because the interface is known only at run time; With
                    // gets an empty list of handlers, and the factory returns this one instance on
                    // every resolve.
                    var neutral = typeof(Double<>).MakeGenericType(type).GetMethod(nameof(Double<object>.With))!
                        .Invoke(null, new object[] { Array.Empty<(string, Func<object[], object>)>() });
                    Mvx.IoCProvider.RegisterSingleton(type, () => neutral);
                }
            }

            return host;
        }

        /// <summary>
        /// Returns null so it can serve as a handler's result; the argument must be a string.
        /// </summary>
        private object Tell(object text)
        {
            lock (Told)
            {
                Told.Add((string)text);
            }

            return null;
        }

        /// <summary>
        /// Starts with an empty database of the app's own schema in a file of its own
        /// </summary>
        public static SignInHost StartWithDatabase()
        {
            var host = Start();
            // A new GUID-named folder on each call keeps each database file apart from other
            // tests' files.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"valbetra-signin-{Guid.NewGuid():N}")).FullName;
            // Registered before InitDb runs so that the schema is built in this folder.
            Use(Double<IDatabaseConnectionService>.With(("GetConnection", args => Path.Combine(folder, (string)args[0]))));
            // InitDb is a private instance method, reached by reflection on a new App.
            typeof(App).GetMethod("InitDb", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(new App(), null);
            return host;
        }

        /// <summary>
        /// Call only after Start, which replaces the container.
        /// </summary>
        public static void Use<T>(T service) where T : class => Mvx.IoCProvider.RegisterSingleton(service);

        public async Task<TViewModel> WaitShown<TViewModel>() where TViewModel : class
            => (TViewModel)await WaitShown(typeof(TViewModel));

        /// <summary>
        /// Waits until a view model of <paramref name="viewModelType"/> is shown
        /// </summary>
        public async Task<object> WaitShown(Type viewModelType)
        {
            object shown = null;
            // The condition stores the match as it checks, so the found instance is returned; the
            // failure text lists what was shown.
            await WaitUntil(() => (shown = LastShown(viewModelType)) != null,
                () => $"{viewModelType.Name} was not shown; shown: {string.Join(", ", Shown.Select(x => x.GetType().Name))}");
            return shown;
        }

        public async Task WaitUntil(Func<bool> condition, Func<string> failure = null)
        {
            // Polls up to 100 times at 50 ms, about five seconds, then checks once more before
            // failing with a TimeoutException.
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            if (!condition())
            {
                throw new TimeoutException(failure?.Invoke() ?? "The condition was not met in time");
            }
        }

        private object LastShown(Type viewModelType)
        {
            lock (Shown)
            {
                // Takes the latest match, so a screen shown twice yields its newest instance;
                // subclasses of the type match too.
                return Shown.LastOrDefault(viewModelType.IsInstanceOfType);
            }
        }

        /// <summary>
        /// Records the view model and reports success without creating any view.
        /// </summary>
        public Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            lock (Shown)
            {
                Shown.Add(viewModel);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Closing does nothing, so closed view models stay in Shown.
        /// </summary>
        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
    }
}
