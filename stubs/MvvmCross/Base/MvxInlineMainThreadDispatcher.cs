// Replacement of the MvvmCross package, written for this project: the dispatcher used while no host
// registers its own; a desktop process has no UI thread, so the work runs at once on the caller's thread.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public class MvxInlineMainThreadDispatcher : IMvxMainThreadAsyncDispatcher
    {
        /// <summary>The host's dispatcher when one is registered, else an inline one.</summary>
        public static IMvxMainThreadAsyncDispatcher Current
            => Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var dispatcher) ? dispatcher : new MvxInlineMainThreadDispatcher();

        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
            => ExecuteOnMainThreadAsync(() =>
            {
                action();
                return Task.CompletedTask;
            }, maskExceptions);

        private async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            try
            {
                await action();
            }
            catch (Exception e) when (maskExceptions)
            {
                Trace.TraceError($"Exception masked on the main thread: {e}");
            }
        }
    }
}
