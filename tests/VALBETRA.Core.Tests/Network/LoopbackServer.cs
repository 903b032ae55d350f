using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace VALBETRA.Core.Tests.Network
{
    /// <summary>
    /// A small HTTP server on this machine's loopback, on a free port, that answers each request through the test's rule
    /// and records what it was sent
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> _answer;

        public LoopbackServer(Func<Request, (int Status, string Body)> answer)
        {
            _answer = answer;
            // Port 0 lets the system choose a free port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // Released so that the HttpListener can bind the same port.
            probe.Stop();

            Address = $"http://127.0.0.1:{port}";
            // HttpListener prefixes must end with "/".
            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            // Requests are served in the background, one at a time, until the listener closes.
            _ = Task.Run(Serve);
        }

        public string Address { get; }

        public List<Request> Requests { get; } = new List<Request>();

        public string ContentType { get; set; } = "application/json";

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }

                // The body is read before answering, so the rule and the record both see it.
                using var reader = new StreamReader(context.Request.InputStream);
                var request = new Request(context.Request.HttpMethod, context.Request.Url.AbsolutePath,
                    context.Request.Headers["Authorization"], await reader.ReadToEndAsync());
                // Requests are added on the serving thread, hence the lock.
                lock (Requests)
                {
                    Requests.Add(request);
                }

                var (status, body) = _answer(request);
                // A null body is sent as an empty response.
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentType = ContentType;
                await context.Response.OutputStream.WriteAsync(bytes);
                // Close sends the response and ends the exchange.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();

        public record Request(string Method, string Path, string Authorization, string Body);
    }
}
