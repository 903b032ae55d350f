// Replacement of MvvmCross, written for this project: the fragment of a view model. The presenter
// hands it its view model before it is added; one created by hand gets a new view model of its type when it is
// created. Its view's bindings go with its view, and its destruction tells the view model.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public abstract class MvxFragment : Fragment, IMvxFragmentView, IMvxLayoutInflaterHolder
    {
        protected MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, this);
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(null, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public virtual IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public virtual string UniqueImmutableCacheTag => Tag;

        /// <summary>The type of view model this fragment shows; null for one without.</summary>
        protected virtual Type ViewModelType => null;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel ??= MvxViewModelRequests.Load(ViewModelType);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            BindingContext.ClearAllBindings();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsRemoving || Activity == null || Activity.IsFinishing);
        }
    }

    public abstract class MvxFragment<TViewModel> : MvxFragment, IMvxFragmentView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected MvxFragment()
        {
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }

        protected override Type ViewModelType => typeof(TViewModel);

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
            => this.CreateBindingSet<IMvxFragmentView<TViewModel>, TViewModel>();
    }

    public static class MvxFragmentExtensions
    {
        /// <summary>Gives the fragment a binding context that inflates through <paramref name="inflater"/> (OnCreateView's).</summary>
        public static void EnsureBindingContextIsSet(this IMvxFragmentView fragment, LayoutInflater inflater)
        {
            if (fragment.BindingContext is IMvxAndroidBindingContext context)
            {
                context.LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(inflater);
                return;
            }
            fragment.BindingContext = new MvxAndroidBindingContext(inflater.Context, new MvxSimpleLayoutInflaterHolder(inflater), fragment.DataContext);
        }
    }
}
