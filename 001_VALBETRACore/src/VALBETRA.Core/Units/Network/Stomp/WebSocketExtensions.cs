using System.Threading.Tasks;
using WebSocketSharp;

namespace VALBETRA.Core.Units.Network.Stomp
{
    /// <summary>
    /// Awaitable forms of the WebSocketSharp calls that carry the STOMP frames.
    /// </summary>
    public static class WebSocketExtensions
    {
        /// <summary>
        /// Sends on a worker thread: the library's own asynchronous calls start delegates in a way .NET no longer supports.
        /// </summary>
        public static Task<bool> SendAsync(this WebSocket webSocket, string message) =>
            Task.Run(() =>
            {
                if (webSocket.ReadyState != WebSocketState.Open)
                    return false;

                webSocket.Send(message);
                return webSocket.ReadyState == WebSocketState.Open;
            });

        public static Task<bool> ConnectTaskAsync(this WebSocket webSocket) =>
            Task.Run(() =>
            {
                webSocket.Connect();
                return webSocket.ReadyState == WebSocketState.Open;
            });

        public static Task CloseTaskAsync(this WebSocket webSocket) =>
            Task.Run(webSocket.Close);
    }
}
