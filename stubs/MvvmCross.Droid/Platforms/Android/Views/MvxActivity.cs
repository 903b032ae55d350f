// Replacement of MvvmCross, written for this project: the activity of a view model. When created
// it makes sure the setup ran, takes the view model its intent asks for (or a new one of its type) as its data
// context, inflates its layouts with their bindings, and on destroy tells the view model and drops the bindings.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner
    {
    }

    public interface IMvxAndroidView<TViewModel> : IMvxAndroidView, IMvxView<TViewModel> where TViewModel : class, IMvxViewModel
    {
    }

    public abstract class MvxActivity : AppCompatActivity, IMvxAndroidView, IMvxLayoutInflaterHolder
    {
        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        /// <summary>The type of view model this activity shows; null for one without.</summary>
        protected virtual Type ViewModelType => null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            ViewModel ??= MvxViewModelRequests.For(Intent, ViewModelType);
            base.OnCreate(savedInstanceState);
        }

        public override void SetContentView(int layoutResID) => SetContentView(this.BindingInflate(layoutResID, null));

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsFinishing);
            BindingContext.ClearAllBindings();
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity, IMvxAndroidView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected MvxActivity()
        {
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }

        protected override Type ViewModelType => typeof(TViewModel);

        public MvxFluentBindingDescriptionSet<IMvxAndroidView<TViewModel>, TViewModel> CreateBindingSet()
            => this.CreateBindingSet<IMvxAndroidView<TViewModel>, TViewModel>();
    }
}
