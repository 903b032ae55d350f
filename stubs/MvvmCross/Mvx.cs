// Replacement of the MvvmCross package, written for this project: the static entry point to the container.
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>Holds the application's container.</summary>
    public static class Mvx
    {
        /// <summary>The container every part of the program resolves from; a host or a test may put a fresh one in place.</summary>
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCContainer();
    }
}
