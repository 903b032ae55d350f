using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MvvmCross;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Services;
using VALBETRA.Core.Units.Network.Stomp;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

namespace VALBETRA.Core.Tests.Network
{
    [Collection(SignInHost.Collection)]
    public class SocketTests
    {
        [Fact]
        public void A_stomp_frame_written_is_parsed_back_with_its_command_headers_and_body()
        {
            // The body {"type":"ping"} is 15 characters, which is why content-length must read
            // back as "15".
            var serializer = new StompMessageSerializer();
            var frame = new StompMessage(StompFrame.SEND, "{\"type\":\"ping\"}") { ["destination"] = "/app/ws" };

            var text = serializer.Serialize(frame);
            var parsed = serializer.Deserialize(text);

            // A serialized STOMP frame is terminated by a NUL character.
            Assert.EndsWith("\0", text);
            Assert.Equal(StompFrame.SEND, parsed.Command);
            Assert.Equal("/app/ws", parsed["destination"]);
            Assert.Equal("15", parsed["content-length"]);
            Assert.Equal(frame.Body, parsed.Body);
        }

        [Fact]
        public async Task A_notification_pushed_over_the_web_socket_reaches_the_handler_registered_under_its_type()
        {
            var handler = StartWithHandler("CallStatusChanged");
            // Registered lazily, so the adapter is built only at the Resolve below, after
            // BaseWsUri points at the local server.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthorizationSocketAdapterService, AuthorizationSocketAdapterService>();
            // FreePort supplies the port. false means plain ws rather than wss.
            var server = new WebSocketServer(IPAddress.Loopback, FreePort(), false);
            server.AddWebSocketService<StompServer>("/ws/websocket");
            server.Start();
            try
            {
                SettingUriService.BaseWsUri = $"ws://127.0.0.1:{server.Port}";
                var socket = Mvx.IoCProvider.Resolve<IAuthorizationSocketAdapterService>();

                Assert.True(await socket.OpenAsync());

                // WaitAsync caps the wait at 10 seconds, so a push that never arrives fails the
                // test instead of hanging it.
                var handled = await handler.Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
                Assert.Equal("ANSWERED", (string)((JObject)handled.Data)["status"]);
                await socket.CloseAsync();
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion above throws.
                server.Stop();
            }
        }

        [Fact]
        public async Task An_answer_to_a_socket_request_completes_the_request_and_reaches_no_handler()
        {
            var handler = StartWithHandler("Answer");
            var broker = Mvx.IoCProvider.Resolve<IMessageBrokerService>();
            var request = new ServerRequest();

            var answer = Mvx.IoCProvider.Resolve<IServerRequestQueueService>().GetResponseAsync(request, TimeSpan.FromSeconds(5));
            // originUuid carries the request's Uuid, which is what lets the queue match this
            // answer to the pending GetResponseAsync.
            broker.ProcessMessage(new JObject { ["type"] = "Answer", ["originUuid"] = request.Uuid }.ToString());

            Assert.Equal(request.Uuid, (await answer).OriginUuid);
            // Gives a wrongly routed answer time to reach the handler before the test checks that
            // it did not.
            await Task.Delay(200);
            Assert.False(handler.Received.Task.IsCompleted);
        }

        /// <summary>
        /// Joins the socket's message broker to the handlers as App.RegisterObservers does, with one handler registered by name
        /// </summary>
        private static RecordingHandler StartWithHandler(string type)
        {
            SignInHost.Start();
            SignInHost.Use(Double<IConnectivityService>.With(("IsConnected", _ => true)));
            var handler = new RecordingHandler();
            // The locator interface is found by name. With throwOnError set to true, a rename
            // fails here instead of returning null.
            var locatorType = typeof(BaseSocketHandler).Assembly.GetType("VALBETRA.Core.Common.Interfaces.IHandlerLocatorService", true);
            locatorType.GetMethod("RegisterHandler").MakeGenericMethod(typeof(RecordingHandler))
                .Invoke(Mvx.IoCProvider.Resolve(locatorType), new object[] { type, handler });
            var observable = Mvx.IoCProvider.Resolve<INotificationObservableService>();
            // Both observers are attached, so one pushed message goes to the handler hub and to
            // the request queue alike.
            observable.SetObserver((INotificationObserver)Mvx.IoCProvider.Resolve<IResponseHandlerHubService>());
            observable.SetObserver((INotificationObserver)Mvx.IoCProvider.Resolve<IServerRequestQueueService>());
            return handler;
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port. The probe is stopped so the web socket server
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// The backend's STOMP broker: answers CONNECT, and on SUBSCRIBE pushes one notification to the subscriber
        /// </summary>
        private sealed class StompServer : WebSocketBehavior
        {
            private readonly StompMessageSerializer _serializer = new StompMessageSerializer();

            protected override void OnMessage(MessageEventArgs e)
            {
                var frame = _serializer.Deserialize(e.Data);
                // Frames other than CONNECT and SUBSCRIBE get no reply.
                if (frame.Command == StompFrame.CONNECT)
                {
                    Send(_serializer.Serialize(new StompMessage(StompFrame.CONNECTED)));
                }
                else if (frame.Command == StompFrame.SUBSCRIBE)
                {
                    var body = new JObject { ["type"] = "CallStatusChanged", ["data"] = new JObject { ["status"] = "ANSWERED" } };
                    // The MESSAGE echoes the subscription's destination. Formatting.None keeps the
                    // JSON body on a single line.
                    Send(_serializer.Serialize(new StompMessage(StompFrame.MESSAGE, body.ToString(Newtonsoft.Json.Formatting.None))
                        { ["destination"] = frame["destination"] }));
                }
            }
        }

        private sealed class RecordingHandler : BaseSocketHandler
        {
            public TaskCompletionSource<SocketResponseData> Received { get; } = new TaskCompletionSource<SocketResponseData>();

            public override Task HandleMessageAsync(SocketResponseData messageData)
            {
                // TrySetResult keeps a second message from throwing once the first has completed
                // the task.
                Received.TrySetResult(messageData);
                return Task.CompletedTask;
            }
        }
    }
}
