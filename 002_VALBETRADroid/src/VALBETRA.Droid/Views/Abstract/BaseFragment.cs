using System.Linq.Expressions;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Interfaces;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace VALBETRA.Droid.Views.Abstract
{
    /// <summary>
    /// Base for MvvmCross fragments that inflates LayoutId with bindings and binds the view model's
    /// IsBusy to ShowIndicator. The setter forwards the value to the hosting activity's shared
    /// overlay, so fragments show busy state through the activity's progress overlay. Resume, pause
    /// and destroy are forwarded to the view model after the platform callbacks run.
    /// </summary>
    public abstract class BaseFragment<T> : MvxFragment<T>
        where T : BaseViewModel
    {
        private bool _showIndicator;

        protected abstract int LayoutId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);

            var view = this.BindingInflate(LayoutId, null);
            // The binding is created after inflation, while the fragment is building its view.
            CreateBaseFragmentBinding();

            return view;
        }

        protected void CreateBaseFragmentBinding()
        {
            var set = this.CreateBindingSet<BaseFragment<T>, T>();

            set.Bind(this).For(v => v.ShowIndicator).To(vm => vm.IsBusy);

            set.Apply();
        }

        public bool ShowIndicator 
        { 
            get
            {
                return _showIndicator;
            }
            set
            {
                // The host activity must implement IShowActivityIndicatorActivity, because the
                // cast result is used directly.
                _showIndicator = value;
                (Activity as IShowActivityIndicatorActivity).ShowIndicator = value;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel?.OnPause();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.OnDestroy();
        }
    }
}
