// Replacement of the MvvmCross package, written for this project: the view model base classes.
// The life-cycle methods are the hooks the views call; by default a view model does nothing on them.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }

        public virtual Task Initialize() => Task.CompletedTask;
    }

    public abstract class MvxViewModelResult<TResult> : MvxViewModel, IMvxViewModelResult<TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>A view that goes away for good without a result completes the awaiting Navigate with none.</summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // Completes with null here, while MvvmCross cancels the source instead.
                CloseCompletionSource?.TrySetResult(null);
            }
            base.ViewDestroy(viewFinishing);
        }
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModelResult<TResult>, IMvxViewModel<TParameter, TResult>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
