/*
 * Lets an MvvmCross view model and binding context drive a Material bottom sheet dialog. The base
 * class stores the data context and passes each new value to BindingContext when one exists. The
 * generic subclass narrows ViewModel to TViewModel over that same storage and adds a typed
 * CreateBindingSet for fluent bindings.
 */
using Android.OS;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Google.Android.Material.BottomSheet;
using MvvmCross.ViewModels;

namespace VALBETRA.Droid.CustomControls;

public abstract class MvxBottomSheetDialogFragment : BottomSheetDialogFragment, IMvxFragmentView
{
    private object _dataContext;

    public IMvxBindingContext BindingContext { get; set; }

    public object DataContext
    {
        get { return _dataContext; }
        set
        {
            _dataContext = value;
            if (BindingContext != null)
                BindingContext.DataContext = value;
        }
    }

    public virtual IMvxViewModel ViewModel
    {
        get { return DataContext as IMvxViewModel; }
        set { DataContext = value; }
    }

    /// <summary>
    /// Reuses the fragment's Tag, so a fragment shown without a tag reports a null cache tag.
    /// </summary>
    public virtual string UniqueImmutableCacheTag => Tag;
}

public abstract class MvxBottomSheetDialogFragment<TViewModel>
    : MvxBottomSheetDialogFragment,
        IMvxFragmentView<TViewModel>
    where TViewModel : class, IMvxViewModel
{
    public MvxFluentBindingDescriptionSet<IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
    {
        return this.CreateBindingSet<IMvxFragmentView<TViewModel>, TViewModel>();
    }

    public TViewModel ViewModel
    {
        // This is a hard cast, so it throws InvalidCastException if DataContext holds a view model
        // of another type, while the base getter's as-cast gives null.
        get { return (TViewModel)base.ViewModel; }
        set { base.ViewModel = value; }
    }
}
