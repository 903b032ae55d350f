/*
 * Meeting progress screen whose top bar has a sliding search field and a filter toggle, both
 * driven by the view model. OnCreate looks up the views first and only then binds IsSearchOpened
 * and IsFilterOpened. Each binding feeds a property setter here that animates or restyles those
 * views, so the view fields must be set before any binding value arrives. The search open and
 * close paths use short posted delays so the keyboard and the slide animation do not overlap.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using VALBETRA.Core.Extensions;
using VALBETRA.Core.ViewModels.Associations.Meeting.Progress;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using Google.Android.Material.TextField;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Meeting.Progress
{
    [MvxActivityPresentation]
    [Activity(Label = "MeetingProgressActivity", Theme = "@style/Valbetra.TransparentStatusActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MeetingProgressActivity : BaseInnerActivity<MeetingProgressViewModel>
    {
        #region Fields

        private CustomImageView _searchIcon;
        private ConstraintLayout _searchView;
        private ConstraintLayout _searchViewContainer;
        private EditText _etSearch;
        private View _filterBg;
        private CustomImageView _filterIcon;
        /// <summary>
        /// These two flags only mirror the last value the bindings pushed; the visible state is
        /// changed in the property setters, not by reading them back.
        /// </summary>
        private bool _isFilterOpened;
        private bool _isSearchOpened;

        #endregion

        #region Properties
        
        protected override int LayoutId => Resource.Layout.meeting_progress_activity;

        /// <summary>
        /// Set from the view model; true shows the active filter icon on a blue border, false the
        /// plain icon on a white border.
        /// </summary>
        public bool IsFilterOpened
        {
            get => _isFilterOpened;
            set
            {
                _isFilterOpened = value;
                if (value)
                {
                    _filterIcon.ImageUrl = "res:associations_meetings_filter_active_icon";
                    _filterBg.Background = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.blue_24_border);
                }
                else
                {
                    _filterIcon.ImageUrl = "res:associations_meetings_filter_icon";
                    _filterBg.Background = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.white_24_border);
                }
            }
        }

        /// <summary>
        /// Set from the view model; opening slides the search view in and raises the keyboard,
        /// while closing hides the keyboard first and then slides the view out.
        /// </summary>
        public bool IsSearchOpened
        {
            get => _isSearchOpened;
            set
            {
                _isSearchOpened = value;
                if (value)
                {
                    _searchViewContainer.Visibility = ViewStates.Visible;
                    _searchView.Visibility = ViewStates.Visible;

                    // Starts the view offset by its own width and moves it to 0. For example, a
                    // 300 px wide view begins 300 px to the right and slides into place over 150
                    // ms.
                    var animation = new Android.Views.Animations.TranslateAnimation(_searchView.Width, 0, 0, 0);
                    animation.Duration = 150;
                    _searchView.StartAnimation(animation);
                    _searchIcon.ImageUrl = "res:search_clear_icon";
                    // The 160 ms delay is just past the 150 ms slide, so the keyboard opens once
                    // the field has reached its final position.
                    _etSearch.PostDelayed(() =>
                    {
                        ShowKeyboard(_etSearch);
                    }, 160);
                }
                else
                {
                    // The keyboard is dismissed before the slide-out, and the animation waits 100
                    // ms so the two do not run at the same time.
                    HideKeyBoardOnView(_etSearch);
                    _etSearch.PostDelayed(() =>
                    {
                        var animation = new Android.Views.Animations.TranslateAnimation(0, _searchView.Width, 0, 0);
                        animation.Duration = 150;
                        _searchView.StartAnimation(animation);
                        _searchIcon.ImageUrl = "res:search_open_search_icon";
                        // Invisible rather than Gone keeps the view's width, which the next
                        // opening animation uses as its start offset; the outer container stays
                        // visible.
                        _searchView.Visibility = ViewStates.Invisible;
                    }, 100);
                }
            }
        }

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Color.md_grey_050);

            // InflateViews must run before CreateBindings, since applying the bindings can call
            // the setters above, which use these fields.
            InflateViews();
            CreateBindings();
        }

        private void InflateViews()
        {
            _searchIcon = FindViewById<CustomImageView>(Resource.Id.meeting_progress_screen_top_bar_search_icon);
            _searchView = FindViewById<ConstraintLayout>(Resource.Id.meeting_progress_screen_top_bar_search_view);
            _searchViewContainer = FindViewById<ConstraintLayout>(Resource.Id.meeting_progress_screen_search_view_container);
            _filterIcon = FindViewById<CustomImageView>(Resource.Id.meeting_progress_screen_top_bar_filter_icon);
            _filterBg = FindViewById<View>(Resource.Id.meeting_progress_screen_top_bar_filter_bg);
            _etSearch = FindViewById<EditText>(Resource.Id.meeting_progress_screen_top_bar_search_edit_text);
        }

        private void CreateBindings()
        {
            // Both bindings target properties on this activity, so the view model's values reach
            // the UI only through the IsSearchOpened and IsFilterOpened setters.
            var bindingSet = CreateBindingSet();
            bindingSet
                .Bind(this).For(v => v.IsSearchOpened)
                .To(vm => vm.IsSearchOpened);
            bindingSet
                .Bind(this).For(v => v.IsFilterOpened)
                .To(vm => vm.IsFilterOpened);
            bindingSet.Apply();
        }

        #endregion
    }
}
