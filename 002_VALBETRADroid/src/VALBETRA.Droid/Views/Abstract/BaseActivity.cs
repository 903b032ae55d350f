/*
 * Base for MvvmCross activities whose view model derives from BaseViewModel. OnCreate inflates the
 * subclass layout with bindings, lets subclasses add their own views, and lays a full-screen
 * Lottie busy overlay on top that is bound to the view model's IsBusy. It then sets the content
 * view and records the display metrics. Lifecycle callbacks reach the view model after the
 * platform base has run. StartActivityForResult becomes an awaitable Task by storing a
 * TaskCompletionSource under a generated request code, and keyboard helpers show or hide the soft
 * input.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Com.Airbnb.Lottie;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using System.Linq.Expressions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.View;
using Android.Views.InputMethods;
using Essentials = Xamarin.Essentials;

namespace VALBETRA.Droid.Views.Abstract
{
    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public abstract class BaseActivity<TViewModel> : MvxActivity<TViewModel>, IStartActivityForResult, IScreenWidthActivity,
        IKeyboardActionActivity, IShowActivityIndicatorActivity
        where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Pending StartActivityForResultAsync calls keyed by request code. An entry is added
        /// before the launch and removed when its result arrives, so each code completes at most
        /// one task.
        /// </summary>
        private readonly Dictionary<int, TaskCompletionSource<ActivityResult>> _activityResultRegistrations = new Dictionary<int, TaskCompletionSource<ActivityResult>>();
        /// <summary>
        /// Filled once by SetDisplayOptions during OnCreate. WidthPixels and HeightPixels read it,
        /// so they are only usable after OnCreate has run.
        /// </summary>
        private DisplayMetrics _displayMetrics;
        private bool _showIndicator;

        /// <summary>
        /// Next request code to hand out. It increments on every call, so the first two calls get
        /// 10000 and 10001.
        /// </summary>
        private int _activityResultRegistrationCounter = 10000;

        /// <summary>
        /// The inflated root is cast to ViewGroup and receives the overlay through AddView, so the
        /// layout root must be a ViewGroup.
        /// </summary>
        protected abstract int LayoutId { get; }

        protected ViewGroup ViewLayout { get; private set; }
        protected ConstraintLayout ProgressBarContainer;
        protected LottieAnimationView ProgressBar;
        /// <summary>
        /// Lottie asset name that CreateProgressBar loads; subclasses override it to show a
        /// different preloader.
        /// </summary>
        protected virtual string PreloaderAnimation => "android_general_preloader.json";

        public int WidthPixels => _displayMetrics.WidthPixels;
        public int HeightPixels => _displayMetrics.HeightPixels;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The base runs first so the ViewModel and binding context exist before SetViewLayout
            // binds views and toolbar subclasses read ViewModel.Title.
            base.OnCreate(savedInstanceState);
            SetViewLayout();
            SetDisplayOptions();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The platform callback runs before the view model hook, and the null-conditional
            // skips the hook when no view model is attached.
            ViewModel?.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            ViewModel?.OnPause();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.OnDestroy();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Permission results go only to Xamarin.Essentials, which lets its pending permission
            // requests complete.
            Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public Task<ActivityResult> StartActivityForResultAsync(Android.Content.Intent intent)
        {
            // A fresh code per call keeps concurrent launches apart, because each result is
            // matched back to its own task.
            var requestCode = _activityResultRegistrationCounter++;
            var taskCompletionSource = new TaskCompletionSource<ActivityResult>();
            _activityResultRegistrations[requestCode] = taskCompletionSource;

            // The returned task stays incomplete until OnActivityResult receives this request
            // code.
            StartActivityForResult(intent, requestCode);
            return taskCompletionSource.Task;
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Codes that were not issued by StartActivityForResultAsync are left to the base call
            // above.
            if(_activityResultRegistrations.TryGetValue(requestCode, out var taskCompletionSource))
            {
                // The entry is removed before completing the task, so a repeated result for the
                // same code finds nothing.
                _activityResultRegistrations.Remove(requestCode);

                taskCompletionSource.TrySetResult(new ActivityResult
                {
                    Result = resultCode,
                    Intent = data
                });
            }
        }

        /// <summary>
        /// The view takes focus before ShowSoftInput, so the keyboard attaches to that view.
        /// </summary>
        public void ShowKeyboard(Android.Views.View view)
        {
            view.RequestFocus();
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            view.RequestFocus();
            imm.ShowSoftInput(view, 0);
        }

        public void HideKeyBoardOnView(Android.Views.View view)
        {
            view.ClearFocus();
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        /// <summary>
        /// Does nothing unless the input method is accepting text and a focused view with a window
        /// token exists.
        /// </summary>
        public void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            if (imm.IsAcceptingText)
            {
                if (CurrentFocus?.WindowToken != null)
                {
                    imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                }
            }
        }

        /// <summary>
        /// Order matters: inflate, let subclasses add views, append the overlay last so it is the
        /// top child, then set the content view.
        /// </summary>
        private void SetViewLayout()
        {
            ViewLayout = this.BindingInflate(LayoutId, null) as ViewGroup;
            AddAdditionalViewsToLayout();
            AddProgressBar();
            SetContentView(ViewLayout);
        }

        protected virtual void AddAdditionalViewsToLayout()
        {
        }

        private void AddProgressBar()
        {
            CreateProgressBarContainer();
            CreateProgressBar();
            BindProgressBar();
            ProgressBarContainer.AddView(ProgressBar);
            ViewLayout.AddView(ProgressBarContainer);
        }

        private void CreateProgressBarContainer()
        {
            // The -1 values mean MatchParent in both directions, so the overlay covers the whole
            // layout.
            ProgressBarContainer = new ConstraintLayout(this)
            {
                Id = Resource.Id.pb,
                LayoutParameters = new ViewGroup.LayoutParams(-1, -1),
            };
            // A 5dp elevation keeps the overlay drawn above siblings with lower elevation, such as
            // the 4dp action bar set in BaseInnerActivity.
            ViewCompat.SetElevation(ProgressBarContainer, PixelsConverter.DpToPx(5));
            ProgressBarContainer.SetBackgroundColor(Android.Graphics.Color.ParseColor("#5F555555"));
        }

        private void CreateProgressBar()
        {
            // A 60dp square; tying every edge to 0, the parent id, centres it in the container.
            ProgressBar = new LottieAnimationView(this)
            {
                Id = Resource.Id.progressBar,
                LayoutParameters = new ConstraintLayout.LayoutParams(
                    PixelsConverter.DpToPx(60), 
                    PixelsConverter.DpToPx(60))
                {
                    TopToTop = 0,
                    BottomToBottom = 0,
                    LeftToLeft = 0,
                    RightToRight = 0
                }
            };
            ProgressBar.SetAnimation(PreloaderAnimation);
            // -1 makes the animation repeat indefinitely while it is shown.
            ProgressBar.RepeatCount = -1;
        }

        private void BindProgressBar()
        {
            // The binding may push IsBusy into ShowIndicator as soon as it is applied. The setter
            // uses both views, so this must run after they are created.
            var set = this.CreateBindingSet<BaseActivity<TViewModel>, BaseViewModel>();
            set.Bind(this).For(v => v.ShowIndicator).To(vm => vm.IsBusy);
            set.Apply();
        }

        public bool ShowIndicator 
        { 
            get {
                return _showIndicator;
            }
            set
            {
                _showIndicator = value;
                // While visible, the clickable overlay consumes taps so the views underneath
                // cannot be used during busy periods.
                ProgressBarContainer.Clickable = value;
                ProgressBarContainer.Visibility = value ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

                if (value)
                {
                    ProgressBar.PlayAnimation();
                }
                else
                {
                    ProgressBar.CancelAnimation();
                }
            }
        }

        private void SetDisplayOptions()
        {
            var display = WindowManager.DefaultDisplay;

            // If there is no default display, the metrics keep their default values.
            _displayMetrics = new DisplayMetrics();
            display?.GetMetrics(_displayMetrics);
        }
    }
}
