// Replacement of the MvvmCross package, written for this project: base of objects that hand work to the main thread.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public abstract class MvxMainThreadDispatchingObject
    {
        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
            => MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(action, maskExceptions);
    }
}
