// A stand-in of the app's backend, written for this project: a small in-memory server on 127.0.0.1 that answers
// the REST routes ServerUrlFactory builds ({base}/{ApiType}/{command}/{arguments…}), the file storage, the
// Google place search the address job calls, and the STOMP web socket, in the core's own DTO shapes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Enums;

namespace Backend
{
    /// <summary>
    /// The server: <see cref="Start"/> it on a loopback address (port 0 takes a free one), point the app at
    /// <see cref="BaseUri"/> and <see cref="WsUri"/>, read the codes it "sends" with <see cref="LastCode"/>.
    /// </summary>
    public sealed class BackendServer : IDisposable
    {
        private readonly WebApplication _app;
        private readonly Dictionary<string, Route> _routes = new Dictionary<string, Route>();

        private BackendServer(string url, TextWriter console)
        {
            World = new World(console ?? TextWriter.Null);
            Sockets = new SocketHub(World);
            World.Push = Sockets.Push;

            AuthApi.Register(this);
            PublicationsApi.Register(this);
            MessengerApi.Register(this);
            AssociationsApi.Register(this);
            MeetingsApi.Register(this);
            CustomerServiceApi.Register(this);
            ProfileApi.Register(this);
            AddressSearchApi.Register(this);
            Storage.Register(this);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            builder.Services.Configure<HostOptions>(options => options.ShutdownTimeout = TimeSpan.FromSeconds(1));
            _app = builder.Build();
            _app.UseWebSockets();
            _app.Run(HandleAsync);
            _app.StartAsync().GetAwaiter().GetResult();

            string address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            BaseUri = address.TrimEnd('/');
            WsUri = "ws" + BaseUri.Substring("http".Length);
            World.BaseUri = BaseUri;
        }

        public string BaseUri { get; }

        public string WsUri { get; }

        internal World World { get; }

        internal SocketHub Sockets { get; }

        /// <summary>
        /// Starts the server at <paramref name="url"/> (such as http://127.0.0.1:0); the codes it sends are written to <paramref name="console"/>.
        /// </summary>
        public static BackendServer Start(string url = "http://127.0.0.1:0", TextWriter console = null) =>
            new BackendServer(url, console);

        /// <summary>
        /// The last confirmation code sent to the phone (by SMS or for a password reset), or null.
        /// </summary>
        public string LastCode(string phone) => World.LastCode(phone);

        public void Dispose()
        {
            Sockets.CloseAll();
            Task.Run(() => _app.StopAsync()).GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        internal void Map(string method, ApiType api, Enum command, Func<Call, object> handler, bool open = false) =>
            Map(method, api.ToString(), command.ToString(), handler, open);

        internal void Map(string method, string first, string second, Func<Call, object> handler, bool open = false) =>
            _routes[$"{method} {first}/{second}"] = new Route(handler, open);

        private async Task HandleAsync(HttpContext context)
        {
            string path = context.Request.Path.Value ?? "/";
            if (path == "/ws/websocket" && context.WebSockets.IsWebSocketRequest)
            {
                await Sockets.AcceptAsync(context);
                return;
            }

            string body = null;
            StoredFile upload = null;
            if (context.Request.HasFormContentType)
            {
                IFormFile file = (await context.Request.ReadFormAsync()).Files.FirstOrDefault();
                if (file != null)
                {
                    using var memory = new MemoryStream();
                    await file.CopyToAsync(memory);
                    upload = new StoredFile(memory.ToArray(), file.ContentType ?? "application/octet-stream", file.FileName);
                }
            }
            else
            {
                using var reader = new StreamReader(context.Request.Body, Encoding.UTF8);
                body = await reader.ReadToEndAsync();
            }

            object result;
            int status = 200;
            try
            {
                result = Dispatch(context, path, body, upload);
            }
            catch (ApiError error)
            {
                status = error.Status;
                result = new { message = error.Key };
            }
            catch (Exception exception)
            {
                World.Console.WriteLine($"[backend] {context.Request.Method} {path}: {exception.Message}");
                status = 500;
                result = new { message = "internal_error" };
            }

            context.Response.StatusCode = status;
            switch (result)
            {
                case null:
                    return;
                case FileReply file:
                    context.Response.ContentType = file.ContentType;
                    await context.Response.Body.WriteAsync(file.Bytes);
                    return;
                case HtmlReply html:
                    context.Response.ContentType = "text/html; charset=utf-8";
                    await context.Response.WriteAsync(html.Html);
                    return;
                default:
                    context.Response.ContentType = "application/json; charset=utf-8";
                    await context.Response.WriteAsync(Json.Write(result));
                    return;
            }
        }

        private object Dispatch(HttpContext context, string path, string body, StoredFile upload)
        {
            if (path.StartsWith("/maps/api/", StringComparison.Ordinal))
                return AddressSearchApi.Google(World, path, context.Request.Query);
            if (path.StartsWith("/pay/", StringComparison.Ordinal))
                return AssociationsApi.PaymentPage(World, path.Substring("/pay/".Length));

            string[] segments = path.Split('/').Skip(1).Select(Uri.UnescapeDataString).ToArray();
            if (segments.Length >= 2 && segments[0] == "storage")
                segments = new[] { "storage", string.Join("/", segments.Skip(1).Take(segments.Length - 2)), segments[^1] };
            if (segments.Length < 2 || !_routes.TryGetValue($"{context.Request.Method} {segments[0]}/{segments[1]}", out Route route))
                throw new ApiError(404, "not_found");

            var call = new Call(World, segments.Skip(2).ToArray(), string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body),
                context.Request.Headers) { Upload = upload };
            lock (World)
            {
                if (!route.Open)
                    call.User = World.UserByAccessToken(call.BearerToken) ?? throw new ApiError(401, "invalid_token");

                return route.Handler(call);
            }
        }

        private sealed record Route(Func<Call, object> Handler, bool Open);
    }

    /// <summary>
    /// One request: its path arguments, JSON body, headers and the signed-in user.
    /// </summary>
    internal sealed class Call
    {
        private readonly IHeaderDictionary _headers;

        public Call(World world, string[] args, JToken body, IHeaderDictionary headers)
        {
            World = world;
            Args = args;
            Body = body;
            _headers = headers;
        }

        public World World { get; }

        public string[] Args { get; }

        public JToken Body { get; }

        public UserRecord User { get; set; }

        /// <summary>
        /// The file of a multipart upload.
        /// </summary>
        public StoredFile Upload { get; set; }

        public string Header(string name) => _headers.TryGetValue(name, out var value) ? value.ToString() : null;

        public string BearerToken
        {
            get
            {
                string value = Header(SettingUriService.SecureHeader);
                string prefix = SettingUriService.Bearer + " ";
                return value != null && value.StartsWith(prefix, StringComparison.Ordinal) ? value.Substring(prefix.Length) : null;
            }
        }

        /// <summary>
        /// The i-th path argument; an empty segment (a null the app passed) is null.
        /// </summary>
        public string Arg(int i) => i < Args.Length && Args[i].Length > 0 && Args[i] != "null" ? Args[i] : null;

        public int Int(int i, int fallback) => int.TryParse(Arg(i), out int value) ? value : fallback;

        public bool Bool(int i) => bool.TryParse(Arg(i), out bool value) && value;

        /// <summary>
        /// The body as the core's request DTO. Many of those have only constructors that take other objects, so a
        /// class without a parameterless one is filled from the JSON without running a constructor.
        /// </summary>
        public T Read<T>()
        {
            if (Body == null)
                return default;
            if (Body is not JObject || typeof(T).GetConstructor(Type.EmptyTypes) != null)
                return Body.ToObject<T>(Json.Serializer);

            var value = (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            using JsonReader reader = Body.CreateReader();
            Json.Serializer.Populate(reader, value);
            return value;
        }
    }

    internal sealed class ApiError : Exception
    {
        public ApiError(int status, string key) : base(key)
        {
            Status = status;
            Key = key;
        }

        public int Status { get; }

        public string Key { get; }

        public static ApiError NotFound => new ApiError(404, "not_found");

        public static ApiError Forbidden => new ApiError(403, "forbidden");
    }

    internal sealed record FileReply(byte[] Bytes, string ContentType);

    internal sealed record HtmlReply(string Html);

    /// <summary>
    /// Newtonsoft.Json as the core reads it, enums by name.
    /// </summary>
    internal static class Json
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static string Write(object value) => JsonConvert.SerializeObject(value, Settings);

        /// <summary>
        /// A deep copy, so that what a caller changes is not what the server keeps.
        /// </summary>
        public static T Copy<T>(T value) => value == null ? default : JsonConvert.DeserializeObject<T>(Write(value), Settings);
    }
}
