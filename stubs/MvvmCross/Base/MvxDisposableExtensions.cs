// Replacement of the MvvmCross package, written for this project: disposes an object when it is disposable.
using System;

namespace MvvmCross.Base
{
    public static class MvxDisposableExtensions
    {
        public static void DisposeIfDisposable(this object thing)
        {
            if (thing is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
