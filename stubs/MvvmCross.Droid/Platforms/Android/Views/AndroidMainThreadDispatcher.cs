// Replacement of MvvmCross, written for this project: runs work on Android's main thread. On the
// main thread it runs at once; from any other thread it is posted to the main looper and the task completes when
// it ran.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.OS;
using MvvmCross.Base;

namespace MvvmCross.Platforms.Android.Views
{
    public class AndroidMainThreadDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (Looper.MainLooper.IsCurrentThread) return Run(action, maskExceptions);
            var done = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(Looper.MainLooper).Post(() => Run(action, maskExceptions).ContinueWith(t =>
            {
                if (t.IsFaulted) done.TrySetException(t.Exception.InnerExceptions);
                else done.TrySetResult(null);
            }, TaskContinuationOptions.ExecuteSynchronously));
            return done.Task;
        }

        private static Task Run(Action action, bool maskExceptions)
        {
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception e) when (maskExceptions)
            {
                Trace.TraceError("Exception masked on the main thread: " + e);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
