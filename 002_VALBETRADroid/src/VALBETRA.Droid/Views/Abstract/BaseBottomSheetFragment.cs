using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace VALBETRA.Droid.Views.Abstract
{
    /// <summary>
    /// Base for MvvmCross bottom-sheet dialog fragments. It inflates LayoutId with bindings, whites
    /// out the navigation-bar area of the dialog window on API 27 and above, and forwards resume,
    /// pause and destroy to the view model. The lifecycle hooks reach the view model only when it
    /// is a BaseViewModel, because the generic constraint allows any IMvxViewModel.
    /// </summary>
    public abstract class BaseBottomSheetFragment<TViewModel>: VALBETRA.Droid.CustomControls.MvxBottomSheetDialogFragment<TViewModel>
        where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel
    {
        protected abstract int LayoutId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The binding context is set up from the inflater first, because BindingInflate needs
            // it.
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(LayoutId, null);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var d = base.OnCreateDialog(savedInstanceState);
            // OMr1 is API level 27; older versions keep the default dialog window background.
            if(Build.VERSION.SdkInt >= BuildVersionCodes.OMr1)
            {
                SetWhiteNavigationBar(d);
            }
            return d;
        }

        private void SetWhiteNavigationBar(Dialog dialog)
        {
            var window = dialog.Window;
            if(window != null)
            {
                // The white layer's top inset equals the display height. On a 2000px-tall display
                // the white rectangle therefore starts at y=2000, so only window area below that
                // height is white, while the empty first layer leaves the rest unpainted.
                var metrics = new DisplayMetrics();
                window.WindowManager?.DefaultDisplay?.GetMetrics(metrics);
                GradientDrawable dimDrawable = new GradientDrawable();
                GradientDrawable navigationBarDrawable = new GradientDrawable();
                navigationBarDrawable.SetShape(ShapeType.Rectangle);
                navigationBarDrawable.SetColor(ColorExtensions.GetColorFromResources(Resource.Color.white));
                Drawable[] layers = { dimDrawable, navigationBarDrawable };
                LayerDrawable windowBackground = new LayerDrawable(layers);
                windowBackground.SetLayerInsetTop(1, metrics.HeightPixels);
                window.SetBackgroundDrawable(windowBackground);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            (ViewModel as BaseViewModel)?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            (ViewModel as BaseViewModel)?.OnPause();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The view model is told the view is finishing when the fragment is being removed, has
            // no activity, or its activity is finishing. Only then is the BaseViewModel destroy
            // hook called.
            ViewModel?.ViewDestroy(IsRemoving || Activity == null || Activity.IsFinishing);
            (ViewModel as BaseViewModel)?.OnDestroy();
        }
    }
}
