/*
 * Keeps one authenticated STOMP-over-WebSocket connection open and passes the server's pushed
 * messages to the message broker. OpenAsync connects with device and authorization cookies, then
 * sends a STOMP CONNECT frame. The server's CONNECTED reply triggers the queue subscription in
 * OnMessageReceived, and each MESSAGE frame body goes to the broker. The first OpenAsync call
 * starts a background loop that sends heartbeats and reopens the socket on every timeout tick.
 * CloseAsync stops that loop. One semaphore makes OpenAsync and CloseAsync run one at a time, and
 * SocketStatus tracks the state they share.
 */
using System.Security.Authentication;
using System;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Stomp;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Base;
using Newtonsoft.Json;
using WebSocketSharp;
using Cookie = WebSocketSharp.Net.Cookie;

namespace VALBETRA.Core.Units.Network.Services
{
    public class AuthorizationSocketAdapterService : IAuthorizationSocketAdapterService, IDisposable
    {
        private readonly IConnectivityService _connectivityService;
        private readonly IMessageBrokerService _messageBroker;
        private readonly IPlatformService _platformService;
        private readonly ILogger<AuthorizationSocketAdapterService> _logger;
        /// <summary>
        /// Count of one, so only one open or close runs at a time. It is not reentrant, so code
        /// holding it must not call OpenAsync or CloseAsync again.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1, 1);
        private readonly TimeSpan _reconnectTimeout = TimeSpan.FromSeconds(AppSettings.DefaultReconnectTimeoutInSeconds);
        private readonly StompMessageSerializer _serializer = new StompMessageSerializer();
        /// <summary>
        /// Keeps a single reconnect loop running. StartScheduler sets it, and StopScheduler or the
        /// loop's cancelled exit clears it.
        /// </summary>
        private bool _isReconnectScheduled;

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Static, so every instance shares this socket. Each constructor call replaces it, and
        /// Dispose sets it to null.
        /// </summary>
        private static WebSocket _webSocket;

        public SocketStatus SocketStatus { get; private set; }

        public bool IsOpened => _webSocket.ReadyState == WebSocketState.Open;

        public AuthorizationSocketAdapterService(
            IPlatformService platformService,
            IConnectivityService iConnectivityService,
            IMessageBrokerService messageBroker,
            ILogger<AuthorizationSocketAdapterService> logger)
        {
            _platformService = platformService;
            _connectivityService = iConnectivityService;
            _messageBroker = messageBroker;
            _logger = logger;
            _webSocket = new WebSocket(SettingUriService.WebSocketUri);
            // TLS 1.2 is only set when the URI is secure, since plain sockets have no SSL settings
            // to apply.
            if (_webSocket.IsSecure) _webSocket.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
            // These handlers drive the STOMP handshake and the auto-reopen. Dispose detaches them
            // again.
            _webSocket.OnMessage += OnMessageReceived;
            _webSocket.OnError += OnError;
            _webSocket.OnClose += OnClose;
        }

        private void StartScheduler()
        {
            // A second call while a loop is running returns here, so OpenAsync can call this on
            // every use without starting duplicate loops.
            if (_isReconnectScheduled)
            {
                return;
            }

            _isReconnectScheduled = true;
            _cancellationTokenSource = new CancellationTokenSource();
            // The loop runs without being awaited. Its only way out is cancellation through
            // StopScheduler.
            Task.Run(async () => await Reconnect(_cancellationTokenSource.Token));
        }

        private void StopScheduler()
        {
            if (_isReconnectScheduled == false)
            {
                return;
            }

            _cancellationTokenSource?.Cancel(false);
            _isReconnectScheduled = false;
        }

        private async Task Reconnect(CancellationToken cancellationToken)
        {
            while (true)
            {
                try
                {
                    // The heartbeat goes through SendMessageAsync, which itself calls OpenAsync
                    // first, so a dropped link is reopened before sending.
                    if (SocketStatus == SocketStatus.Connected)
                    {
                        await SendMessageAsync("heartbeat");
                    }

                    // Reopens the socket if the heartbeat did not. It returns quickly when the
                    // socket is already open.
                    await OpenAsync();
                    // Cancelling during the wait throws from Task.Delay, so the usual exit is
                    // through the catch block, not the check below.
                    await Task.Delay(_reconnectTimeout, cancellationToken);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Tells a requested stop apart from a real failure. A stop clears the flag so
                    // a later OpenAsync can start a new loop.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        _isReconnectScheduled = false;
                        break;
                    }

                    // Any other error marks the status and the loop keeps going, retrying after
                    // the next delay.
                    SocketStatus = SocketStatus.ReconnectFailed;

                    var logger = Mvx.IoCProvider.Resolve<ILogger<AuthorizationSocketAdapterService>>();
                    logger.LogWarning(e, nameof(Reconnect));
                }
            }
        }

        public async Task<bool> SendMessageAsync(string message)
        {
            // Returns false without touching the socket when the device reports no network.
            if (_connectivityService.IsConnected == false)
            {
                return false;
            }

            // Sending needs an open, STOMP-connected socket, so this opens one on demand. A false
            // result ends the send.
            if (await OpenAsync().ConfigureAwait(false) == false)
            {
                return false;
            }

            _logger.LogInformation($"{nameof(SendMessageAsync)} Message = {message}");

            return await _webSocket.SendAsync(message).ConfigureAwait(false);
        }

        private async void OnClose(object sender, CloseEventArgs e)
        {
            _logger.LogInformation($"{nameof(OnClose)} Reason = {e.Reason}");
            // Every close other than one started by CloseAsync (which sets Disconnecting first)
            // leads straight to a reconnect attempt.
            if (SocketStatus != SocketStatus.Disconnecting)
            {
                await OpenAsync().ConfigureAwait(false);
            }
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            _logger.LogInformation($"{nameof(OnError)} Message = {e.Message}");
            // Only the status changes here. Reopening is left to OnClose or the scheduler loop.
            SocketStatus = SocketStatus.Disconnected;
        }

        private async void OnMessageReceived(object sender, MessageEventArgs e)
        {
            _logger.LogInformation($"{nameof(OnMessageReceived)} Message = {e.Data}");

            var stompMessage = _serializer.Deserialize(e.Data);
            // CONNECTED answers the CONNECT frame sent by ConnectStomp, so the subscription can
            // only be sent after the server accepts the session. Other commands are ignored.
            if (stompMessage.Command == "CONNECTED")
            {
                try
                {
                    await SubscribeStomp();
                }
                catch (Exception exception)
                {
                    var logger = Mvx.IoCProvider.Resolve<ILogger<AuthorizationSocketAdapterService>>();
                    logger.LogWarning(exception, nameof(SubscribeStomp));
                }
            }
            else if (stompMessage.Command == "MESSAGE")
            {
                NotifyObservers(stompMessage.Body);
            }
        }

        public async Task<bool> OpenAsync()
        {
            await _blocker.WaitAsync().ConfigureAwait(false);
            try
            {
                // The scheduler starts even when the device is offline, so the loop keeps retrying
                // until connectivity returns.
                StartScheduler();

                if (_connectivityService.IsConnected == false)
                {
                    _logger.LogInformation($"{nameof(OpenAsync)} ConnectivityService.IsConnected = false");
                    SocketStatus = SocketStatus.Disconnected;
                    return false;
                }

                if (IsOpened == false)
                {
                    _logger.LogInformation($"{nameof(OpenAsync)} IsOpened = false, {nameof(_webSocket.ConnectAsync)}");
                    SocketStatus = SocketStatus.Connecting;
                    // The cookies must be set before connecting because they travel in the
                    // handshake request. Both come from the device id.
                    _webSocket.SetCookie(new Cookie(SettingUriService.DeviceIdXHeader, _platformService.UniqueDeviceId));
                    _webSocket.SetCookie(new Cookie(SettingUriService.AuthorizationXHeader, ServerHeaderExtensions.GetAuthorizationXHeader(_platformService.UniqueDeviceId)));
                    var isConnected = await _webSocket.ConnectTaskAsync();
                    if (isConnected == false)
                    {
                        _logger.LogInformation($"{nameof(OpenAsync)} Connect failed");
                        SocketStatus = SocketStatus.Disconnected;
                        return false;
                    }

                    // Status turns Connected once CONNECT is sent, before the server's CONNECTED
                    // frame arrives, so the subscription may still be pending.
                    await ConnectStomp();

                    SocketStatus = SocketStatus.Connected;
                }

                // Also true when the socket was already open; in that case neither cookies nor
                // CONNECT are sent again.
                return true;
            }
            catch (Exception e)
            {
                var logger = Mvx.IoCProvider.Resolve<ILogger<AuthorizationSocketAdapterService>>();
                logger.LogWarning(e, nameof(OpenAsync));
                SocketStatus = SocketStatus.Disconnected;
                return false;
            }
            finally
            {
                _blocker.Release();
            }
        }

        public async Task CloseAsync()
        {
            await _blocker.WaitAsync();
            try
            {
                if (IsOpened)
                {
                    // Disconnecting stops OnClose from reopening the socket during this deliberate
                    // close.
                    SocketStatus = SocketStatus.Disconnecting;
                    await _webSocket.CloseTaskAsync().ConfigureAwait(false);
                    SocketStatus = SocketStatus.Disconnected;
                }
            }
            catch (Exception e)
            {
                var logger = Mvx.IoCProvider.Resolve<ILogger<AuthorizationSocketAdapterService>>();
                logger.LogWarning(e, nameof(CloseAsync));
                SocketStatus = SocketStatus.Disconnected;
            }
            finally
            {
                // Runs even when the socket was already closed or closing threw, so CloseAsync
                // always ends the reconnect loop.
                StopScheduler();
                _blocker.Release();
            }
        }

        private void NotifyObservers(string message)
        {
            _messageBroker.ProcessMessage(message);
        }

        private async Task ConnectStomp()
        {
            _logger.LogInformation($"{nameof(ConnectStomp)}");
            // STOMP 1.2 CONNECT frame. The server's CONNECTED reply leads on to SubscribeStomp.
            var stompMessage = new StompMessage("CONNECT")
            {
                ["accept-version"] = "1.2",
                ["host"] = "/"
            };

            await _webSocket.SendAsync(_serializer.Serialize(stompMessage)).ConfigureAwait(false);
        }

        private async Task SubscribeStomp()
        {
            _logger.LogInformation($"{nameof(SubscribeStomp)}");
            // Subscribes to the user's queue. Incoming MESSAGE frames for it reach
            // NotifyObservers.
            var stompMessage = new StompMessage("SUBSCRIBE")
            {
                ["id"] = "sub-0",
                ["auto-delete"] = "true",
                ["destination"] = "/user/queue/ws",
                ["durable"] = "true"
            };


            await _webSocket.SendAsync(_serializer.Serialize(stompMessage)).ConfigureAwait(false);
        }

        public void Dispose()
        {
            // Handlers are detached before disposal so no events reach this instance afterwards.
            _webSocket.OnMessage -= OnMessageReceived;
            _webSocket.OnError -= OnError;
            _webSocket.OnClose -= OnClose;
            _webSocket.DisposeIfDisposable();
            _webSocket = null;
        }
    }
}
