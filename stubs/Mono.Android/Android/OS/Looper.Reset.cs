// Stand-in of Mono.Android (the Android host), written for this project: the main looper of a process that is
// killed goes with it, so what that process posted or awaits never runs in the next one.
namespace Android.OS
{
    public sealed partial class Looper
    {
        /// <summary>A new main looper for the next process; the host prepares it (PrepareMainLooper) on its main thread.</summary>
        internal static void Reset() => MainLooper = new Looper(null);
    }
}
