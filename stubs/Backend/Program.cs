// A stand-in of the app's backend, written for this project: the console that runs it. The port comes from the
// first argument or the BACKEND_PORT variable, else a free one is taken; it runs until stdin closes or Ctrl+C.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BACKEND_PORT") ?? "0";
            using BackendServer server = BackendServer.Start($"http://127.0.0.1:{port}", Console.Out);
            Console.WriteLine($"Backend stand-in at {server.BaseUri} (socket {server.WsUri}/ws/websocket)");

            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }

                stop.Set();
            }) { IsBackground = true }.Start();
            stop.Wait();
        }
    }
}
