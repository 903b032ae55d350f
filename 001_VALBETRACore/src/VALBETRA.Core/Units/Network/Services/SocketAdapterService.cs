/*
 * Keeps one WebSocket connection to the server that carries STOMP frames, opens it on demand with
 * a fresh access token, and hands the body of every incoming MESSAGE frame to the message broker.
 * OpenAsync and CloseAsync are serialized by a single-slot semaphore: OpenAsync checks
 * connectivity, gets a token from the token service, puts it in a cookie, connects and sends a
 * STOMP CONNECT frame, and the server's CONNECTED reply then triggers a SUBSCRIBE in
 * OnMessageReceived. OpenAsync also starts a background loop that sends a heartbeat while
 * connected and calls OpenAsync again after every reconnect timeout; CloseAsync stops that loop.
 * Status changes reach the notification hub only when the value actually changes.
 */
namespace VALBETRA.Core.Units.Network.Services
{
    using System;
    using System.Security.Authentication;
    using System.Threading;
    using System.Threading.Tasks;
    using VALBETRA.Core.Common.Interfaces;
    using VALBETRA.Core.Settings;
    using VALBETRA.Core.Settings.Interfaces;
    using VALBETRA.Core.Units.Network.Enums;
    using VALBETRA.Core.Units.Network.Interfaces;
    using VALBETRA.Core.Units.Network.Stomp;
    using Microsoft.Extensions.Logging;
    using MvvmCross;
    using MvvmCross.Base;
    using WebSocketSharp;
    using WebSocketSharp.Net;
    using ErrorEventArgs = WebSocketSharp.ErrorEventArgs;
    internal sealed class SocketAdapterService : ISocketAdapterService, IDisposable
    {
        /// <summary>
        /// One slot, so an open and a close, or two opens, never run their connect or disconnect
        /// steps at the same time.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Wait between passes of the Reconnect loop, taken from
        /// AppSettings.DefaultReconnectTimeoutInSeconds.
        /// </summary>
        private readonly TimeSpan _reconnectTimeout = TimeSpan.FromSeconds(AppSettings.DefaultReconnectTimeoutInSeconds);
        private readonly StompMessageSerializer _serializer = new StompMessageSerializer();
        private readonly IConnectivityService _connectivityService;
        private readonly ITokenService _tokenService;
        private readonly IMessageBrokerService _messageBroker;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private SocketStatus _socketStatus;
        /// <summary>
        /// True while a Reconnect loop is running, so repeated OpenAsync calls start at most one
        /// loop.
        /// </summary>
        private bool _isReconnectScheduled;

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Static, so it is shared by every instance, and each constructor call replaces it with a
        /// new socket.
        /// </summary>
        private static WebSocketSharp.WebSocket _webSocket;
        private DateTime _start;

        public string SocketVersion { get; } = "1";

        public SocketAdapterService(
            ITokenService tokenService,
            IConnectivityService iConnectivityService,
            IMessageBrokerService messageBroker,
            IInternalNotificationHubService internalNotificationHubService,
            ISecretSettingsService secretSettingsService)
        {
            _tokenService = tokenService;
            _connectivityService = iConnectivityService;
            _messageBroker = messageBroker;
            _internalNotificationHubService = internalNotificationHubService;

            secretSettingsService.InitSettings();
            _webSocket = new WebSocketSharp.WebSocket(SettingUriService.WebSocketUri);

            // Only a secure (wss) endpoint gets an SSL setting, and that setting allows TLS 1.2
            // alone.
            if (_webSocket.IsSecure) _webSocket.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
            _webSocket.OnMessage += OnMessageReceived;
            _webSocket.OnError += OnError;
            _webSocket.OnClose += OnClose;
        }

        /// <summary>
        /// The hub is told only on a real change: setting Disconnected twice in a row raises one
        /// notification.
        /// </summary>
        public SocketStatus SocketStatus
        {
            get { return _socketStatus; }
            private set
            {
                if (_socketStatus == value)
                {
                    return;
                }

                _socketStatus = value;
                _internalNotificationHubService.SocketChanged(value);
            }
        }

        public bool IsOpened => _webSocket.ReadyState == WebSocketState.Open;

        /// <summary>
        /// Every OpenAsync calls this, but the flag lets only the first call after a stop launch
        /// the loop, each time with a new cancellation source.
        /// </summary>
        private void StartScheduler()
        {
            if (_isReconnectScheduled)
            {
                return;
            }

            _isReconnectScheduled = true;
            _cancellationTokenSource = new CancellationTokenSource();
            Task.Run(async () => await Reconnect(_cancellationTokenSource.Token));
        }

        /// <summary>
        /// Cancelling the token makes the loop's Task.Delay throw, so the loop ends in its catch
        /// block.
        /// </summary>
        private void StopScheduler()
        {
            if (!_isReconnectScheduled)
            {
                return;
            }

            _cancellationTokenSource?.Cancel(false);
            _isReconnectScheduled = false;
        }

        /// <summary>
        /// Each pass sends a heartbeat when Connected, calls OpenAsync so a dropped socket is
        /// reopened, then waits the reconnect timeout. Any exception other than a cancellation sets
        /// ReconnectFailed, is logged, and the next pass starts without that wait.
        /// </summary>
        private async Task Reconnect(CancellationToken cancellationToken)
        {
            while (true)
            {
                try
                {
                    if (SocketStatus == SocketStatus.Connected)
                    {
                        // SendMessageAsync opens the socket itself before sending.
                        await SendMessageAsync("heartbeat");
                    }

                    await OpenAsync();

                    await Task.Delay(_reconnectTimeout, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A cancelled delay arrives here as an exception, so this is the usual way the
                    // loop ends after StopScheduler.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        _isReconnectScheduled = false;
                        break;
                    }

                    SocketStatus = SocketStatus.ReconnectFailed;
                    Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<SessionService>>()
                       .LogError(
                            exception,
                            nameof(Reconnect));
                }
            }
        }

        /// <summary>
        /// Returns false when the device is offline or the socket cannot be opened; otherwise it
        /// returns the result of the send.
        /// </summary>
        public async Task<bool> SendMessageAsync(string message)
        {
            if (!_connectivityService.IsConnected)
            {
                return false;
            }

            if (!await OpenAsync().ConfigureAwait(false))
            {
                return false;
            }

            return await _webSocket.SendAsync(message).ConfigureAwait(false);
        }

        /// <summary>
        /// Any close not started by CloseAsync, which sets Disconnecting first, leads to an
        /// immediate reopen attempt.
        /// </summary>
        private async void OnClose(object sender, CloseEventArgs e)
        {
            if (SocketStatus != SocketStatus.Disconnecting)
            {
                await OpenAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only the status changes here; reopening is left to OnClose and the Reconnect loop.
        /// </summary>
        private void OnError(object sender, ErrorEventArgs e)
        {
            SocketStatus = SocketStatus.Disconnected;
        }

        /// <summary>
        /// Frames other than CONNECTED and MESSAGE are ignored. Because this handler is async void,
        /// errors from the subscribe are caught and logged here.
        /// </summary>
        private async void OnMessageReceived(object sender, MessageEventArgs e)
        {
            var stompMessage = _serializer.Deserialize(e.Data);
            if (stompMessage.Command == "CONNECTED")
            {
                try
                {
                    await SubscribeStomp();
                }
                catch (Exception exception)
                {
                    Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<SessionService>>()
                       .LogError(
                            exception,
                            nameof(SubscribeStomp));
                }
            }
            else if (stompMessage.Command == "MESSAGE")
            {
                NotifyObservers(stompMessage.Body);
            }
        }

        /// <summary>
        /// Returns true when the socket was already open or has just been opened and sent the STOMP
        /// CONNECT frame. It returns false when the device is offline, no token can be obtained,
        /// the connect fails or anything throws. The loop is started even when offline, so it
        /// retries later.
        /// </summary>
        public async Task<bool> OpenAsync()
        {
            await _blocker.WaitAsync().ConfigureAwait(false);
            _start = DateTime.Now;

            try
            {
                StartScheduler();

                if (!_connectivityService.IsConnected)
                {
                    SocketStatus = SocketStatus.Disconnected;
                    return false;
                }

                // An already open socket is left alone and true is returned without sending
                // anything.
                if (!IsOpened)
                {
                    SocketStatus = SocketStatus.Connecting;

                    // RefreshToken returns the cached access token when there is one and asks the
                    // API only when there is none.
                    var result = await _tokenService.RefreshToken().ConfigureAwait(false);
                    if (!result.OperationSucceeded)
                    {
                        SocketStatus = SocketStatus.Disconnected;
                        return false;
                    }

                    // The cookie is set before connecting because it is sent with the handshake
                    // request.
                    _webSocket.SetCookie(new Cookie(SettingUriService.SecureHeader, _tokenService.JWToken?.Token));

                    if (!await _webSocket.ConnectTaskAsync())
                    {
                        // Clearing the cached access token makes the next attempt fetch a fresh
                        // one instead of reusing one the server may have refused.
                        await _tokenService.RefreshAccessToken();
                        SocketStatus = SocketStatus.Disconnected;
                        return false;
                    }

                    // Connected is set once the CONNECT frame is sent, before the server's
                    // CONNECTED reply arrives.
                    await ConnectStomp();
                    SocketStatus = SocketStatus.Connected;
                }
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<SessionService>>()
                   .LogError(
                        exception,
                        nameof(OpenAsync));
                SocketStatus = SocketStatus.Disconnected;
                return false;
            }
            finally
            {
                _blocker.Release();
            }

            return true;
        }

        public async Task CloseAsync()
        {
            await _blocker.WaitAsync();

            try
            {
                // The loop is stopped first so it cannot reopen the socket while it is being
                // closed.
                StopScheduler();

                if (IsOpened)
                {
                    // Disconnecting tells OnClose that this close is intended, so it does not
                    // reconnect.
                    SocketStatus = SocketStatus.Disconnecting;
                    await _webSocket.CloseTaskAsync().ConfigureAwait(false);
                    SocketStatus = SocketStatus.Disconnected;
                }
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<SessionService>>()
                   .LogError(
                        exception,
                        nameof(CloseAsync));
                SocketStatus = SocketStatus.Disconnected;
            }
            finally
            {
                _blocker.Release();
            }
        }

        private void NotifyObservers(string message)
        {
            _messageBroker.ProcessMessage(message);
        }

        /// <summary>
        /// Sends a STOMP 1.2 CONNECT frame to host "/"; it carries no credential headers, because
        /// the token travels in the handshake cookie.
        /// </summary>
        private async Task ConnectStomp()
        {
            var message = new StompMessage("CONNECT");

            message["accept-version"] = "1.2";
            message["host"] = "/";

            await _webSocket.SendAsync(_serializer.Serialize(message)).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends one subscription, id sub-0, to the user queue /user/queue/ws, and the broker's
        /// MESSAGE frames for it go to NotifyObservers.
        /// </summary>
        private async Task SubscribeStomp()
        {
            var message = new StompMessage("SUBSCRIBE");

            message["id"] = "sub-0";
            message["auto-delete"] = "true";
            message["destination"] = "/user/queue/ws";

            await _webSocket.SendAsync(_serializer.Serialize(message)).ConfigureAwait(false);
        }

        /// <summary>
        /// Detaches the handlers before disposing and clears the shared static socket, so no member
        /// that uses the socket works after this.
        /// </summary>
        public void Dispose()
        {
            _webSocket.OnMessage -= OnMessageReceived;
            _webSocket.OnError -= OnError;
            _webSocket.OnClose -= OnClose;

            _webSocket.DisposeIfDisposable();

            _webSocket = null;
        }
    }
}
