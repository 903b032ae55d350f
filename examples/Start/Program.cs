// The start of VALBETRA on the Android stand-in: Android's part and no more. It starts the app on the device
// (MainApplication, then the launcher activity), pointed at the backend address given as the argument or in
// VALBETRA_BACKEND, prints the screen, and then takes lines from standard input as touches on the screen
// (tap ID, type ID TEXT, item ID N, back), printing the screen after each. VALBETRA_DEVICE names the device's
// folder, where the app keeps its data from one start to the next.
using System;
using System.Diagnostics;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var backend = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("VALBETRA_BACKEND");
            if (string.IsNullOrEmpty(backend))
            {
                Console.Error.WriteLine("Give the backend's address: Start http://127.0.0.1:5080 (or set VALBETRA_BACKEND)");
                return 2;
            }
            Trace.Listeners.Add(new ConsoleTraceListener(true));

            var screen = TouchScreen.Start(backend, Environment.GetEnvironmentVariable("VALBETRA_DEVICE"));
            Console.WriteLine(screen.Print());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    screen.Touch(line);
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                {
                    Console.WriteLine("? " + e.Message);
                }
                Console.WriteLine(screen.Print());
            }
            return 0;
        }
    }
}
