using System.Threading.Tasks;
using WebSocketSharp;

namespace VALBETRA.Core.Units.Network.Stomp
{
    /// <summary>
    /// Awaitable forms of the WebSocketSharp calls that carry the STOMP frames.
    /// </summary>
    public static class WebSocketExtensions
    {
        public static Task<bool> SendAsync(this WebSocket webSocket, string message)
        {
            if (webSocket.ReadyState != WebSocketState.Open)
                return Task.FromResult(false);

            TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            webSocket.SendAsync(message, completion.SetResult);
            return completion.Task;
        }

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
