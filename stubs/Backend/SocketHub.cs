// A stand-in of the app's backend, written for this project: the web socket at /ws/websocket. It speaks the STOMP
// frames the core's socket services send (CONNECT, SUBSCRIBE) and sends each subscribed user the notifications
// ({"type": <notification name>, "data": …}) that other requests cause.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Network.Stomp;

namespace Backend
{
    internal sealed class SocketHub
    {
        /// <summary>
        /// Sockets opened before sign-in are known by their device (the sign-in socket); they get the IVR call status.
        /// </summary>
        public const string DevicePrefix = "device:";

        private readonly World _world;
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly StompMessageSerializer _serializer = new StompMessageSerializer();
        private int _messageId;

        public SocketHub(World world)
        {
            _world = world;
        }

        public async Task AcceptAsync(HttpContext context)
        {
            Dictionary<string, string> cookies = (context.Request.Headers.Cookie.ToString() ?? string.Empty)
               .Split(';', StringSplitOptions.RemoveEmptyEntries)
               .Select(x => x.Trim().Split('=', 2))
               .Where(x => x.Length == 2)
               .GroupBy(x => x[0]).ToDictionary(x => x.Key, x => x.Last()[1]);

            string key = null;
            lock (_world)
            {
                if (cookies.TryGetValue(SettingUriService.SecureHeader, out string token))
                    key = _world.UserByAccessToken(token)?.Id;
                else if (cookies.TryGetValue(SettingUriService.DeviceIdXHeader, out string deviceId))
                    key = DevicePrefix + deviceId;
            }

            if (key == null)
            {
                context.Response.StatusCode = 401;
                return;
            }

            using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            var connection = new Connection(key, socket);
            lock (_connections)
                _connections.Add(connection);

            try
            {
                await ReceiveAsync(connection);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (_connections)
                    _connections.Remove(connection);
                connection.Outbox.Writer.TryComplete();
            }
        }

        private async Task ReceiveAsync(Connection connection)
        {
            var buffer = new byte[8192];
            var text = new StringBuilder();
            while (connection.Socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = await connection.Socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await connection.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    return;
                }

                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (!result.EndOfMessage)
                    continue;

                StompMessage frame = _serializer.Deserialize(text.ToString());
                text.Clear();
                switch (frame.Command)
                {
                    case StompFrame.CONNECT:
                    case "STOMP":
                        var connected = new StompMessage(StompFrame.CONNECTED);
                        connected["version"] = "1.2";
                        connected["heart-beat"] = "0,0";
                        connection.Outbox.Writer.TryWrite(_serializer.Serialize(connected));
                        break;
                    case StompFrame.SUBSCRIBE:
                        connection.Subscription = frame["id"];
                        connection.Destination = frame["destination"];
                        break;
                    case StompFrame.UNSUBSCRIBE:
                        connection.Subscription = null;
                        break;
                    case StompFrame.DISCONNECT:
                        await connection.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        return;
                }
            }
        }

        /// <summary>
        /// Sends the notification to every subscribed socket of the user (or of the device, for a <see cref="DevicePrefix"/> key).
        /// </summary>
        public void Push(string key, string type, object data)
        {
            string body = Json.Write(new { type, data });
            lock (_connections)
            {
                foreach (Connection connection in _connections.Where(x => x.Key == key && x.Subscription != null))
                {
                    var message = new StompMessage(StompFrame.MESSAGE, body);
                    message["destination"] = connection.Destination;
                    message["subscription"] = connection.Subscription;
                    message["message-id"] = Interlocked.Increment(ref _messageId).ToString();
                    connection.Outbox.Writer.TryWrite(_serializer.Serialize(message));
                }
            }
        }

        public void CloseAll()
        {
            lock (_connections)
            {
                foreach (Connection connection in _connections)
                {
                    connection.Outbox.Writer.TryComplete();
                    connection.Socket.Abort();
                }
            }
        }

        private sealed class Connection
        {
            public Connection(string key, WebSocket socket)
            {
                Key = key;
                Socket = socket;
                _ = Task.Run(SendLoopAsync);
            }

            public string Key { get; }

            public WebSocket Socket { get; }

            public string Subscription { get; set; }

            public string Destination { get; set; }

            public Channel<string> Outbox { get; } = Channel.CreateUnbounded<string>();

            private async Task SendLoopAsync()
            {
                try
                {
                    await foreach (string frame in Outbox.Reader.ReadAllAsync())
                    {
                        await Socket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
