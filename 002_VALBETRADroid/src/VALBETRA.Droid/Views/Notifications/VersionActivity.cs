/*
 * Shows the details of one app version in a collapsing app bar whose background and header image
 * depend on the version priority. OnCreate measures the screen, draws edge to edge, finds the
 * views, tints the toolbar and binds EmptyViewState, back-button visibility and Priority to the
 * view model. The view lookup must come before the tinting and the bindings, because both use the
 * view fields at once. As the app bar collapses, OnOffsetChanged fades the header image and slides
 * the version number. The bound EmptyViewState setter switches between the loading, failure and
 * content panels and, through IsLoaded, retints the toolbar and status-bar icons.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using AndroidX.CoordinatorLayout.Widget;
using Com.Airbnb.Lottie;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Extensions;
using Google.Android.Material.AppBar;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using System;

namespace VALBETRA.Droid.Views.Notifications
{
    [MvxActivityPresentation]
    [Android.App.Activity(Label = nameof(VersionActivity), Theme = "@style/Valbetra.UserProfileTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class VersionActivity : MvxActivity<VersionViewModel>, AppBarLayout.IOnOffsetChangedListener, IOnApplyWindowInsetsListener
    {
        private CoordinatorLayout _coordinatorLayout;

        private LottieAnimationView _avLoading;
        private ConstraintLayout _clFailedToLoad;
        private AppCompatImageView _ivVersionImage;
        private TextView _tvVersionNumber;
        private AppBarLayout _appBarLayout;
        private AppCompatImageButton _backButton;
        private TextView _tvTitle;
        private ConstraintLayout _clContent;

        /// <summary>
        /// This is one third of the screen width in pixels, and it is the farthest the version
        /// number slides right once the app bar is fully collapsed.
        /// </summary>
        private int _maxVersionXOffset;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var displayMetrics = new Android.Util.DisplayMetrics();
            WindowManager?.DefaultDisplay?.GetMetrics(displayMetrics);
            // On a screen 1080 pixels wide this gives 360.
            _maxVersionXOffset = displayMetrics.WidthPixels / 3;

            SetContentView(Resource.Layout.activity_version);
            // The content draws behind the system bars. OnApplyWindowInsets, registered on the
            // next line, then pads the views by hand.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);
            ViewCompat.SetOnApplyWindowInsetsListener(Window.DecorView, this);

            InflateViews();
            SetToolbarColor(Resource.Color.colorForeground.GetColorFromResources());
            CreateBindings();
            _appBarLayout.AddOnOffsetChangedListener(this);
        }

        /// <summary>
        /// A value of -1 means the range is not yet measured. The first positive TotalScrollRange
        /// is cached here and is never updated afterwards.
        /// </summary>
        private int _scrollRange = -1;
        public void OnOffsetChanged(AppBarLayout? appBarLayout, int verticalOffset)
        {
            // Calls made before the app bar has any scroll range are skipped, so the percentage
            // below never divides by zero.
            if (appBarLayout.TotalScrollRange <= 0)
                return;

            if (_scrollRange == -1)
                _scrollRange = appBarLayout.TotalScrollRange;

            // verticalOffset runs from 0 when expanded down to minus the scroll range when
            // collapsed, so percentage runs from 1 to 0. With a range of 600 and an offset of
            // -150, percentage is 0.75: the image alpha is 0.75, the number shifts -157.5 in Y
            // and, with a maximum of 360, 90 in X.
            var percentage = (float)(_scrollRange - Math.Abs(verticalOffset)) / _scrollRange;

            _ivVersionImage.Alpha = percentage;
            // The 1.05 factor moves the number 5% farther than the offset itself.
            _tvVersionNumber.TranslationY = verticalOffset * 1.05f;
            _tvVersionNumber.TranslationX = _maxVersionXOffset * (1f - percentage);
        }

        private bool _isLoaded;
        /// <summary>
        /// When true, the title and back icon are white and the status-bar icons are light. When
        /// false, they use the foreground color and the status-bar icons follow dark mode. In this
        /// class it is set only from EmptyViewState.
        /// </summary>
        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                _isLoaded = value;
                if (_isLoaded)
                {
                    SetToolbarColor(Resource.Color.colorWhite.GetColorFromResources());
                    WindowCompat.GetInsetsController(Window, Window.DecorView).AppearanceLightStatusBars = false;
                }
                else
                {
                    WindowCompat.GetInsetsController(Window, Window.DecorView).AppearanceLightStatusBars = !DarkModeExtensions.IsDarkMode();
                    SetToolbarColor(Resource.Color.colorForeground.GetColorFromResources());
                }
            }
        }
        /// <summary>
        /// Tints the title text and the back button's current drawable. If the drawable is null,
        /// only the title is tinted.
        /// </summary>
        private void SetToolbarColor(Android.Graphics.Color color)
        {
            _tvTitle.SetTextColor(color);
            var drawable = _backButton.Drawable;

            // BlendModeColorFilter exists from API 29 on, and older versions use the PorterDuff
            // overload. Both use SrcAtop, so the color replaces the icon's color but keeps its
            // shape.
            if ((int)Build.VERSION.SdkInt >= 29) // Android 10 or higher
            {
                drawable?.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
            }
            else
            {
                drawable?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
        }

        private void InflateViews()
        {
            _coordinatorLayout = FindViewById<CoordinatorLayout>(Resource.Id.cl_parent_layout);
            _backButton = FindViewById<AppCompatImageButton>(Resource.Id.back);
            _tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            _ivVersionImage = FindViewById<AppCompatImageView>(Resource.Id.iv_version_image);
            _tvVersionNumber = FindViewById<TextView>(Resource.Id.tv_version_number);
            _appBarLayout = FindViewById<AppBarLayout>(Resource.Id.app_bar_layout);
            _avLoading = FindViewById<LottieAnimationView>(Resource.Id.av_actions_load);
            _clFailedToLoad = FindViewById<ConstraintLayout>(Resource.Id.cl_failed_to_load);
            _clContent = FindViewById<ConstraintLayout>(Resource.Id.cl_content);
        }

        private void CreateBindings()
        {
            var set = this.CreateBindingSet();

            set.Bind(this).For(v => v.EmptyViewState).To(vm => vm.EmptyViewState);
            // The back button's visibility follows IsCriticalUpdate through
            // BoolToVisibilityInversionConverter. OnBackPressed ignores system back whenever this
            // button is Gone.
            set.Bind(_backButton).For(v => v.Visibility).To(vm => vm.IsCriticalUpdate).WithConversion<BoolToVisibilityInversionConverter>();
            set.Bind(this).For(v => v.Priority).To(vm => vm.Version.Priority);
            set.Apply();
        }

        private EmptyViewState _emptyViewState;
        /// <summary>
        /// None shows the content and the version number and expands the app bar. Loading plays the
        /// animation, and NoInternetConnection shows the failure panel; both of these collapse the
        /// app bar. Any other value is stored but changes no views.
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
                        _clContent.Visibility = ViewStates.Visible;
                        _tvVersionNumber.Visibility = ViewStates.Visible;
                        IsLoaded = true;
                        _appBarLayout.SetExpanded(true);
                        break;
                    case EmptyViewState.Loading:
                        _avLoading.PlayAnimation();
                        _avLoading.Visibility = ViewStates.Visible;
                        _clFailedToLoad.Visibility = ViewStates.Gone;
                        _clContent.Visibility = ViewStates.Gone;
                        _tvVersionNumber.Visibility = ViewStates.Gone;
                        IsLoaded = false;
                        _appBarLayout.SetExpanded(false);
                        break;
                    case EmptyViewState.NoInternetConnection:
                        _avLoading.CancelAnimation();
                        _avLoading.Visibility = ViewStates.Gone;
                        _clFailedToLoad.Visibility = ViewStates.Visible;
                        _clContent.Visibility = ViewStates.Gone;
                        _tvVersionNumber.Visibility = ViewStates.Gone;
                        IsLoaded = false;
                        _appBarLayout.SetExpanded(false);
                        break;

                }
            }
        }

        VersionPriority? _priority;
        /// <summary>
        /// Picks the app bar background and the header image for each of the four listed
        /// priorities. Null returns early and keeps the previous visuals, and so does any value
        /// outside the four cases.
        /// </summary>
        public VersionPriority? Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                if (value == null)
                    return;

                switch (value.Value)
                {
                    case VersionPriority.TRIVIAL:
                        _appBarLayout.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.version_toolbar_1);
                        _ivVersionImage.SetImageResource(Resource.Drawable.version_image_1);
                        break;
                    case VersionPriority.MINOR:
                        _appBarLayout.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.version_toolbar_2);
                        _ivVersionImage.SetImageResource(Resource.Drawable.version_image_2);
                        break;
                    case VersionPriority.MAJOR:
                        _appBarLayout.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.version_toolbar_3);
                        _ivVersionImage.SetImageResource(Resource.Drawable.version_image_3);
                        break;
                    case VersionPriority.CRITICAL:
                        _appBarLayout.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.version_toolbar_4);
                        _ivVersionImage.SetImageResource(Resource.Drawable.version_image_4);
                        break;
                }
            }
        }

        /// <summary>
        /// The top system-bar inset pads the app bar, and the bottom inset pads the whole
        /// coordinator layout. Returning Consumed stops the insets from being passed on to child
        /// views.
        /// </summary>
        public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat windowInsets)
        {
            var systemBarsInsets = windowInsets.GetInsets(WindowInsetsCompat.Type.SystemBars());

            _appBarLayout.SetPadding(0, systemBarsInsets.Top, 0, 0);
            _coordinatorLayout.SetPadding(0, 0, 0, systemBarsInsets.Bottom);

            return WindowInsetsCompat.Consumed;
        }

        /// <summary>
        /// While the back button is hidden, system back does nothing, so the screen cannot be left
        /// this way.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_backButton.Visibility == ViewStates.Gone)
                return;
            base.OnBackPressed();
        }
    }
}
