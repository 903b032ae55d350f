/*
 * Builds a fresh MvvmCross container for each test, which runs the core's real services and view
 * models while every outside edge is answered in memory. Start replaces the global Mvx.IoCProvider
 * and registers the host as the view presenter, so each shown view model is recorded in Shown. It
 * registers every creatable core class ending in Service against its interfaces, then registers
 * Edge proxies over the REST services, settings, dialogs, platform and connectivity. Any core
 * interface that still cannot be resolved gets a proxy returning neutral values. REST calls are
 * logged in Calls and answered from the fragments given to Answer, newest first, while WaitShown
 * and Until poll for about three seconds for asynchronous effects. Because the container is
 * global, tests that use it belong to ProfileCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using Xunit;

namespace VALBETRA.Core.Tests.Profile
{
    /// <summary>
    /// DisableParallelization keeps the classes in this collection from running at the same time as
    /// other tests, since they all replace the same global container.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class ProfileCollection
    {
        public const string Name = "Profile, own container";
    }

    /// <summary>
    ///     Joins the program as App.Initialize does (every "…Service" class of the core in the container) and answers at its edges:
    ///     the backend's REST calls by url fragment, the dialogs, the device, the settings kept in memory; every other
    ///     interface that only the Android side implements answers neutral values. Shown view models are recorded.
    /// </summary>
    public sealed class ProfileHost : IMvxViewPresenter
    {
        /// <summary>
        /// Answer inserts at the front, so a later fragment that also matches a url wins over an
        /// earlier one.
        /// </summary>
        private readonly List<KeyValuePair<string, Func<object, object>>> _answers = new();

        public List<IMvxViewModel> Shown { get; } = new();
        public List<string> Told { get; } = new();
        public List<string> Platform { get; } = new();
        /// <summary>
        /// Each REST call's method name, url and request body; the body is null when the method's
        /// first parameter is the url.
        /// </summary>
        public List<(string Method, string Url, object Request)> Calls { get; } = new();
        public Dictionary<string, object> Settings { get; } = new();
        /// <summary>
        /// What ConfirmAsync answers; Picks is the text of the selector item to choose, and nothing
        /// is chosen when no item has that text.
        /// </summary>
        public bool Confirms { get; set; } = true;
        public string Picks { get; set; }

        public IMvxNavigationService Navigation => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public static ProfileHost Start()
        {
            // A new container for each Start drops every singleton and all cached state from the
            // previous test.
            Mvx.IoCProvider = new MvxIoCContainer();
            var host = new ProfileHost();
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IMvxViewPresenter>(host);
            ioc.RegisterSingleton<ILoggerFactory>(LoggerFactory.Create(_ => { }));
            ioc.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            // The inline dispatcher runs main-thread work at once on the calling thread.
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxInlineMainThreadDispatcher());
            ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            // These are lazy singletons built on first resolve, so the edge registrations below
            // are already in place when a service is constructed.
            CoreAssembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            // Both REST services share one answering function, so they share the Calls log and the
            // registered answers.
            ioc.RegisterSingleton(Edge.Create<IPrivateRestApiService>(host.Rest));
            ioc.RegisterSingleton(Edge.Create<IPublicRestApiService>(host.Rest));
            ioc.RegisterSingleton(Edge.Create<ISettingsBaseService>(host.Setting));
            ioc.RegisterSingleton(Edge.Create<IUserInteractionService>(host.Dialog));
            ioc.RegisterSingleton(Edge.Create<IPlatformService>((m, a) =>
            {
                // Logs each platform call by member name plus its first argument, which lets tests
                // search for a member such as OpenUrlLink.
                host.Platform.Add(m.Name + (a.Length > 0 ? " " + a[0] : string.Empty));
                // The proxy sees property getters as get_ methods; the device id is a fixed string
                // and every other member returns a neutral value.
                return m.Name == "get_UniqueDeviceId" ? "device-1" : Edge.Neutral(m.ReturnType);
            }));
            ioc.RegisterSingleton(Edge.Create<IConnectivityService>((m, _) => m.Name == "get_IsConnected" ? true : Edge.Neutral(m.ReturnType)));
            // Covers the core interfaces that nothing has registered yet, skipping open generic
            // ones, which cannot be proxied as a single type.
            foreach (var type in CoreAssembly.GetTypes().Where(t => t.IsInterface && !t.ContainsGenericParameters && !ioc.CanResolve(t)))
            {
                // The factory captures the loop variable, and foreach gives each iteration its own
                // copy, so each registration proxies its own type.
                ioc.RegisterSingleton(type, () => Edge.Create(type, (m, _) => Edge.Neutral(m.ReturnType)));
            }

            return host;
        }

        private static Assembly CoreAssembly => typeof(BaseViewModel).Assembly;

        public static T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

        public static void Use<T>(Func<MethodInfo, object[], object> answer) where T : class => Mvx.IoCProvider.RegisterSingleton(Edge.Create<T>(answer));

        /// <summary>
        ///     The backend answers calls whose url contains <paramref name="urlFragment" /> with <paramref name="response" />
        ///     (a value, or a function of the request; a status call answers 200); other calls fail.
        /// </summary>
        public void Answer(string urlFragment, object response) =>
            _answers.Insert(0, new(urlFragment, response as Func<object, object> ?? (_ => response)));

        public async Task<T> WaitShown<T>() where T : class
        {
            // Polls up to 100 times at 30 ms, about three seconds, and on timeout reports the
            // names of all shown view models to help trace a wrong navigation.
            for (var i = 0; i < 100 && Last<T>() == null; i++)
            {
                await Task.Delay(30);
            }

            return Last<T>() ?? throw new TimeoutException($"{typeof(T).Name} not shown: {string.Join(", ", Shown.Select(x => x.GetType().Name))}");
        }

        public async Task Until(Func<bool> condition)
        {
            // Uses the same polling; the final assert evaluates the condition once more, so a
            // success just after the last wait still passes.
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(30);
            }

            Assert.True(condition());
        }

        private T Last<T>() where T : class
        {
            // Shown is locked because Show may run on another thread while a test is polling.
            lock (Shown)
            {
                return Shown.OfType<T>().LastOrDefault();
            }
        }

        private object Rest(MethodInfo method, object[] args)
        {
            var parameters = method.GetParameters();
            // The url is found by parameter name, so it may sit anywhere in the signature; the
            // request is taken only when the first parameter is not the url.
            var url = (string)args[Array.FindIndex(parameters, p => p.Name == "url")];
            var request = parameters[0].Name == "url" ? null : args[0];
            lock (Calls)
            {
                Calls.Add((method.Name, url, request));
            }

            // The REST methods return a Task of TryApiResult of T, and this unwraps both levels to
            // reach T.
            var resultType = method.ReturnType.GetGenericArguments()[0].GetGenericArguments()[0];
            // Matching is by substring, and the first hit in newest-first order answers.
            var answer = _answers.FirstOrDefault(x => url.Contains(x.Key));
            // An unanswered url becomes a failed result with NotFound. An answered one succeeds:
            // enum results become 200, and other answers go through JSON into the expected type,
            // so anonymous objects can serve as payloads.
            var result = answer.Key == null
                ? Activator.CreateInstance(typeof(TryApiResult<>).MakeGenericType(resultType), false, null, "ServerErrorString", System.Net.HttpStatusCode.NotFound)
                : Activator.CreateInstance(typeof(TryApiResult<>).MakeGenericType(resultType), true, resultType.IsEnum
                    ? Enum.ToObject(resultType, 200)
                    : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(answer.Value(request)), resultType), "", System.Net.HttpStatusCode.OK);
            return Edge.Completed(method.ReturnType, result);
        }

        private object Setting(MethodInfo method, object[] args)
        {
            // Set receives the value first and the key second.
            if (method.Name == "Set")
            {
                Settings[(string)args[1]] = args[0];
                return null;
            }

            // Get returns the stored value for a known key and its first argument, the default,
            // for an unknown one; every other member returns null.
            return method.Name == "Get" && Settings.TryGetValue((string)args[1], out var value) ? value : method.Name == "Get" ? args[0] : null;
        }

        private object Dialog(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                // Toasts and alerts are recorded in Told, which tests count to check that the user
                // was informed.
                case "ShowToast":
                case "AlertAsync":
                    lock (Told)
                    {
                        Told.Add((string)args[0]);
                    }

                    return method.Name == "ShowToast" ? null : Task.CompletedTask;
                case "ConfirmAsync":
                    return Task.FromResult(Confirms);
                case "Selector":
                    // The selector's callback is invoked at once with the item whose text equals
                    // Picks, as if the user had chosen it.
                    var item = ((List<SelectorItem>)args[0]).FirstOrDefault(x => x.Text == Picks);
                    if (item != null)
                    {
                        ((Action<SelectorItem>)args[1])(item);
                    }

                    return null;
                default:
                    return Edge.Neutral(method.ReturnType);
            }
        }

        /// <summary>
        /// The navigation service calls this for each navigation; the view model is recorded and
        /// the show is reported as successful.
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
        /// Closing is acknowledged without removing the view model from Shown, so WaitShown still
        /// finds closed screens.
        /// </summary>
        public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
    }

    /// <summary>
    ///     An edge of the program (the backend, the device, the dialogs) answered by a function of the called member.
    /// </summary>
    public class Edge : DispatchProxy
    {
        private Func<MethodInfo, object[], object> _answer;

        public static T Create<T>(Func<MethodInfo, object[], object> answer) where T : class => (T)Create(typeof(T), answer);

        /// <summary>
        /// DispatchProxy.Create has only a generic form, so it is built for the runtime type
        /// through reflection, and the answer is stored on the new proxy.
        /// </summary>
        public static object Create(Type type, Func<MethodInfo, object[], object> answer)
        {
            var proxy = typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), Type.EmptyTypes)!
                .MakeGenericMethod(type, typeof(Edge)).Invoke(null, null);
            ((Edge)proxy)._answer = answer;
            return proxy;
        }

        /// <summary>
        /// Every call on the interface goes to the stored function with the called method and its
        /// arguments.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) => _answer(targetMethod, args);

        /// <summary>
        /// Wraps the result in a completed Task whose type argument is the single generic argument
        /// of the given task type.
        /// </summary>
        public static object Completed(Type taskType, object result) =>
            typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(taskType.GetGenericArguments()[0]).Invoke(null, new[] { result });

        /// <summary>
        /// Returns null for void and reference types, a completed task for Task, a completed task
        /// of the inner neutral value for Task of T, and the default value for structs.
        /// </summary>
        public static object Neutral(Type type)
        {
            if (type == typeof(void))
            {
                return null;
            }

            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                return Completed(type, Neutral(type.GetGenericArguments()[0]));
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
