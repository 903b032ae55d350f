// Replacement of the MvvmCross package, written for this project: what every command shares.
using System;
using MvvmCross.Base;

namespace MvvmCross.Commands
{
    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>Tells the bound views, on the main thread, to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged()
            => MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));

        /// <summary>The parameter as T: null and values of another type give T's default.</summary>
        protected static T Cast<T>(object parameter) => parameter is T typed ? typed : default;
    }
}
