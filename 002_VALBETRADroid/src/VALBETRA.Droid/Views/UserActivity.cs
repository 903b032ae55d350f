/*
 * Shows a user profile with a collapsing header. App bar scroll offsets drive the fade and scale
 * of two profile images, the name size and the back button tint. The view model's EmptyViewState
 * switches between the loading, failure and content panels. The window draws edge to edge, so
 * system bar insets are applied by hand as padding. InflateViews must run before the bindings and
 * listeners touch the view fields.
 */
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using Com.Airbnb.Lottie;
using Google.Android.Material.AppBar;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels;
using VALBETRA.Droid.Behaviors;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Widgets;
using Extend;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using System;
using Android.Widget;

namespace VALBETRA.Droid.Views
{
    [MvxActivityPresentation]
    [Activity(
        Label = "UserActivity",
        Theme = "@style/Valbetra.UserProfileTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class UserActivity : MvxActivity<UserViewModel>,
        AppBarLayout.IOnOffsetChangedListener,
        IOnApplyWindowInsetsListener
    {
        CoordinatorLayout _coordinatorLayout;
        LottieAnimationView _avLoading;
        ConstraintLayout _clFailedToLoad;
        ConstraintLayout _userInfoContainer;
        FrameLayout _imageViewContainer;
        RoundedCustomImageView _imageView;
        CustomImageView _imageViewCollapsing;
        AppBarLayout _appBarLayout;
        AppCompatImageButton _backButton;
        TextView _tvName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.user_activity);

            // Drawing behind the system bars means the layout gets no automatic inset padding;
            // OnApplyWindowInsets supplies it.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);

            ViewCompat.SetOnApplyWindowInsetsListener(Window.DecorView, this);

            InflateViews();

            CreateBindings();

            // The tint starts white and changes only when an offset callback reaches a fully
            // expanded or fully collapsed header.
            SetToolbarColor(Resource.Color.white.GetColorFromResources());

            _appBarLayout.AddOnOffsetChangedListener(this);

            // With no photo URL, the app bar's behavior is replaced by CustomAppBarLayoutBehavior;
            // null layout params leave the default behavior.
            if(ViewModel.PhotoUrl.IsNullOrEmpty())
            {
                var apnBehavior = new CustomAppBarLayoutBehavior();
                var layoutParams = (CoordinatorLayout.LayoutParams)_appBarLayout.LayoutParameters;
                if (layoutParams != null)
                {
                    layoutParams.Behavior = apnBehavior;
                }
            }
        }

        /// <summary>
        /// -1 marks the range as unknown; the first positive TotalScrollRange is kept, and later
        /// changes are not picked up.
        /// </summary>
        private int _scrollRange = -1;

        public void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset)
        {
            // Skipping a zero range avoids dividing by zero below.
            if (appBarLayout.TotalScrollRange <= 0)
            {
                return;
            }

            if (_scrollRange == -1)
            {
                _scrollRange = appBarLayout.TotalScrollRange;
            }

            // Percentage is 1 when fully expanded and 0 when collapsed. With a range of 400 and an
            // offset of -100 it is 0.75. The collapsing image then gets alpha 0.75, the round
            // image 0.25 and the container 0. The round image scales to 1 + 1.5 = 2.5 and the name
            // to 1 + 0.15 = 1.15.
            float percentage = (float)(_scrollRange - Math.Abs(verticalOffset)) / _scrollRange;

            float scale = percentage * 2;

            _imageViewCollapsing.Alpha = percentage;
            _imageView.Alpha = 1 - percentage;

            // The round image's container fades in only during the last tenth of the collapse and
            // reaches alpha 1 at percentage 0.
            if (percentage > 0.1f)
            {
                _imageViewContainer.Alpha = 0;
            }
            else
            {
                _imageViewContainer.Alpha = 1 - percentage;
            }

            // Colors change only at the ends. Fully expanded gives a black back icon and light
            // status bar icons. Fully collapsed gives a white back icon, with the status bar
            // appearance following dark mode. Between the ends the last colors remain.
            if (_imageViewCollapsing.Alpha >= 1)
            {
                SetToolbarColor(Resource.Color.color_black.GetColorFromResources());

                WindowCompat.GetInsetsController(Window, Window.DecorView).AppearanceLightStatusBars = false;
            }
            else if (_imageViewCollapsing.Alpha == 0f)
            {
                WindowCompat.GetInsetsController(Window, Window.DecorView).AppearanceLightStatusBars = !DarkModeExtensions.IsDarkMode();

                SetToolbarColor(Resource.Color.white.GetColorFromResources());
            }

            _imageView.ScaleX = 1 + scale;
            _imageView.ScaleY = 1 + scale;

            float nameScale = percentage / 5;
            _tvName.ScaleX = 1 + nameScale;
            _tvName.ScaleY = 1 + nameScale;
        }

        private void SetToolbarColor(Color color)
        {
            var drawable = _backButton.Drawable;

            // API 29 and above use BlendModeColorFilter and older versions use the PorterDuff
            // overload. SrcAtop repaints the icon in the color while keeping its shape, and a null
            // drawable is skipped.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                drawable?.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
            }
            else
            {
                drawable?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
        }

        #region Layout

        void InflateViews()
        {
            _coordinatorLayout = FindViewById<CoordinatorLayout>(Resource.Id.coordinatorLayout);
            _backButton = FindViewById<AppCompatImageButton>(Resource.Id.backButton);
            _appBarLayout = FindViewById<AppBarLayout>(Resource.Id.appBarLayout);
            _imageViewContainer = FindViewById<FrameLayout>(Resource.Id.imageViewContainer);
            _imageView = FindViewById<RoundedCustomImageView>(Resource.Id.imageView);
            _imageViewCollapsing = FindViewById<CustomImageView>(Resource.Id.imageViewCollapsing);
            _tvName = FindViewById<TextView>(Resource.Id.name);
            _avLoading = FindViewById<LottieAnimationView>(Resource.Id.avLoading);
            _clFailedToLoad = FindViewById<ConstraintLayout>(Resource.Id.clFailedToLoad);
            _userInfoContainer = FindViewById<ConstraintLayout>(Resource.Id.userInfoContainer);
        }

        void CreateBindings()
        {
            var set = this.CreateBindingSet<UserActivity, UserViewModel>();

            set.Bind<UserActivity>(this)
                .For(v => v.EmptyViewState)
                .To(vm => vm.EmptyViewState);

            set.Apply();
        }


        /// <summary>
        /// Each known state shows one of the loader, the failure panel and the user info, starting
        /// or stopping the animation to match; other values are stored without changing any view.
        /// </summary>
        public EmptyViewState EmptyViewState
        {
            get => _emptyViewState;
            set
            {
                _emptyViewState = value;

                switch (value)
                {
                    case EmptyViewState.None:
                        _avLoading.CancelAnimation();
                        _avLoading.Visibility = ViewStates.Gone;
                        _clFailedToLoad.Visibility = ViewStates.Gone;
                        _userInfoContainer.Visibility = ViewStates.Visible;
                        break;
                    case EmptyViewState.Loading:
                        _avLoading.PlayAnimation();
                        _avLoading.Visibility = ViewStates.Visible;
                        _clFailedToLoad.Visibility = ViewStates.Gone;
                        _userInfoContainer.Visibility = ViewStates.Gone;
                        break;
                    case EmptyViewState.NoInternetConnection:
                        _avLoading.CancelAnimation();
                        _avLoading.Visibility = ViewStates.Gone;
                        _clFailedToLoad.Visibility = ViewStates.Visible;
                        _userInfoContainer.Visibility = ViewStates.Gone;
                        break;
                    default:
                        break;
                }
            }
        }
        EmptyViewState _emptyViewState;

        #endregion Layout

        public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat windowInsets)
        {
            var insets = windowInsets.GetInsets(WindowInsetsCompat.Type.SystemBars());

            // The top inset keeps the app bar below the status bar, and the bottom inset keeps the
            // content above the navigation bar; the insets are then returned as consumed.
            _appBarLayout.SetPadding(0, insets.Top, 0, 0);
            _coordinatorLayout.SetPadding(0, 0, 0, insets.Bottom);
            
            return WindowInsetsCompat.Consumed;
        }
    }
}
