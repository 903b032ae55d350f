/*
 * Builds the container the publication tests run on and the fake REST backend behind it. The host
 * constructor replaces Mvx.IoCProvider with a new container and registers the messenger,
 * navigation, null loggers and every creatable "Service" class of the core assembly. It then
 * registers FakeBackend's proxy for the private REST service and a group cache. Each interface of
 * that assembly that still cannot be resolved gets a Double answering neutral values. FakeBackend
 * records each call and answers by url fragment, wrapping results as TryApiResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    /// <summary>
    /// Parallel runs are off because each host swaps the static Mvx.IoCProvider; tests running at
    /// once would overwrite each other's container.
    /// </summary>
    [CollectionDefinition(PublicationsHost.Collection, DisableParallelization = true)]
    public class PublicationsCollection
    {
    }

    /// <summary>
    ///     A fresh container joined as App.Initialize joins it: every "…Service" class of the core; the backend answers
    ///     from <see cref="Backend" />, and the platform interfaces that only the Android side implements answer defaults.
    /// </summary>
    internal sealed class PublicationsHost
    {
        public const string Collection = "Publications, shared container";

        public PublicationsHost()
        {
            Mvx.IoCProvider = new MvxIoCContainer();
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            ioc.RegisterType(typeof(ILogger<>), typeof(NullLogger<>));
            // Registered lazily, so each service is built at its first resolve, after the backend
            // and cache below are in place.
            typeof(Publication).Assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            Backend = new FakeBackend();
            // The backend proxy and the group cache are registered after the scan, taking the
            // place of the core's own implementations for these two interfaces.
            ioc.RegisterSingleton<IPrivateRestApiService>(Backend.Proxy);
            ioc.RegisterSingleton(GroupsForEvents.With("g1", "g2", "g3"));

            // Open generic interfaces are skipped because Double cannot be made for them without
            // type arguments.
            foreach (var type in typeof(Publication).Assembly.GetTypes().Where(t => t.IsInterface && !t.ContainsGenericParameters))
            {
                if (!ioc.CanResolve(type))
                {
                    // The type is only known at run time, so Double<T>.With is reached by
                    // reflection. The empty answer list makes every member return its neutral
                    // value.
                    var neutral = typeof(Double<>).MakeGenericType(type).GetMethod(nameof(Double<object>.With))
                        .Invoke(null, new object[] { Array.Empty<(string, Func<object[], object>)>() });
                    // The same proxy instance is returned on every resolve of that interface.
                    ioc.RegisterSingleton(type, () => neutral);
                }
            }
        }

        public FakeBackend Backend { get; }

        public static T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

        /// <summary>
        /// A poll in group "group", created a day ago and ending endsInDays from now (a negative
        /// value means already ended). Dates are in UTC milliseconds, with one variant per id,
        /// titled with that id.
        /// </summary>
        public static Publication Poll(string id, int endsInDays, params string[] variantIds) => new Publication
        {
            Id = id,
            Type = PublicationsType.POLL,
            GroupId = "group",
            Title = id,
            CreationDate = DateConvertor.DateTimeInUtcMilliseconds(DateTime.Now.AddDays(-1)),
            EndDate = DateConvertor.DateTimeInUtcMilliseconds(DateTime.Now.AddDays(endsInDays)),
            Attachments = new List<PublicationFile>(),
            Variants = variantIds.Select(x => new Variant { Id = x, Title = x }).ToList()
        };
    }

    /// <summary>
    ///     The app's backend for the tests: answers each REST call whose url contains a registered fragment with that JSON,
    ///     fails the others, and records every call.
    /// </summary>
    internal sealed class FakeBackend
    {
        /// <summary>
        /// Answer inserts at index 0 and lookup takes the first match, so the later registration
        /// wins when fragments overlap. Example: Answer("/a", x) followed by Answer("/a", y)
        /// answers y.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _answers = new();

        public FakeBackend()
        {
            // DispatchProxy.Create returns the proxy typed as the interface; the cast through
            // object reaches the RestProxy underneath so it can be given this backend.
            Proxy = DispatchProxy.Create<IPrivateRestApiService, RestProxy>();
            ((RestProxy)(object)Proxy).Backend = this;
        }

        public IPrivateRestApiService Proxy { get; }

        /// <summary>
        /// One entry per REST call, in call order; nothing clears the list during a host's life.
        /// </summary>
        public List<(string Method, string Url, object Request)> Calls { get; } = new();

        public void Answer(string urlFragment, object response) =>
            _answers.Insert(0, new KeyValuePair<string, string>(urlFragment, JsonConvert.SerializeObject(response)));

        private object Handle(MethodInfo method, object[] args)
        {
            // The url is taken from the parameter named "url". The request is the first argument
            // unless url itself is first, in which case it is null.
            var parameters = method.GetParameters();
            var url = (string)args[Array.FindIndex(parameters, p => p.Name == "url")];
            var request = parameters[0].Name == "url" ? null : args[0];
            Calls.Add((method.Name, url, request));

            // The return type must be Task<TryApiResult<X>>; two generic unwraps give X. Example:
            // Task<TryApiResult<Publication>> yields Publication.
            var resultType = method.ReturnType.GetGenericArguments()[0].GetGenericArguments()[0];
            // Matching is by substring; with no match the default pair has a null Key, which
            // selects the NotFound result.
            var answer = _answers.FirstOrDefault(x => url.Contains(x.Key));
            // TryApiResult is built from a success flag, the value, a message and a status code.
            // The answer goes through a JSON round trip, so the registered object only has to
            // serialize to the shape of the result type.
            var result = answer.Key == null
                ? Activator.CreateInstance(typeof(TryApiResult<>).MakeGenericType(resultType), false, null, "NotFound", System.Net.HttpStatusCode.NotFound)
                : Activator.CreateInstance(typeof(TryApiResult<>).MakeGenericType(resultType), true,
                    JsonConvert.DeserializeObject(answer.Value, resultType), "", System.Net.HttpStatusCode.OK);

            // Wraps the result in a completed Task of the method's declared result type, through
            // Task.FromResult made generic by reflection.
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(method.ReturnType.GetGenericArguments()[0])
                .Invoke(null, new[] { result });
        }

        /// <summary>
        /// Forwards every call on the proxied interface to its backend's Handle.
        /// </summary>
        public class RestProxy : DispatchProxy
        {
            internal FakeBackend Backend;

            protected override object Invoke(MethodInfo targetMethod, object[] args) => Backend.Handle(targetMethod, args);
        }
    }
}
