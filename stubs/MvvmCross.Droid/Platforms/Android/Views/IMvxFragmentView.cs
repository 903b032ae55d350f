// Replacement of MvvmCross, written for this project: what a fragment (or dialog fragment) that
// shows a view model offers: its binding context, data context and view model.
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxFragmentView : IMvxBindingContextOwner, IMvxView
    {
        string UniqueImmutableCacheTag { get; }
    }

    public interface IMvxFragmentView<TViewModel> : IMvxFragmentView, IMvxView<TViewModel> where TViewModel : class, IMvxViewModel
    {
    }
}
