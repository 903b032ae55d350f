/*
 * Makes a NestedScrollView that listens to its own scroll position relative to a comments view
 * handed in through CommentsRecyclerView. ChangeTopPosition fires with the new bool only when the
 * scroll crosses that view's top plus 50 dp. The screen height is read at construction from the
 * current activity's default display. ScrollToTopWithAnimation scrolls to the comments view's top,
 * so CommentsRecyclerView must be called first.
 */
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.Core.Widget;
using VALBETRA.Core.Helpers;
using VALBETRA.Droid.Helpers;
using Plugin.CurrentActivity;
using Display = Android.Views.Display;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.widgets.OpenPublicationNestedScroll")]
    public sealed class OpenPublicationNestedScroll : NestedScrollView, NestedScrollView.IOnScrollChangeListener
    {
        public ICommand ChangeTopPosition { get; set; }

        private View commentsRecyclerView;
        /// <summary>
        /// Starts true, so the command first fires when the user scrolls past the threshold.
        /// </summary>
        private bool _isInTop = true;
        private Android.Util.DisplayMetrics _displayMetrics;
        private bool topViewVisible;

        public OpenPublicationNestedScroll(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetOnScrollChangeListener(this);
            SetDisplayOptions();
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            // Scroll events before CommentsRecyclerView has been called are ignored.
            if (commentsRecyclerView == null)
            {
                return;
            }
            ChangeScrollToTopButtonVisibility(v.ScrollY < (commentsRecyclerView.Top + HeightPixels));
            CheckFirstItemVisibility(v.ScrollY);
        }
        public void CommentsRecyclerView(View mvxRecyclerView)
        {
            commentsRecyclerView = mvxRecyclerView;
        }
        private void ChangeScrollToTopButtonVisibility(bool value)
        {
            if (topViewVisible == value)
            {
                return;
            }

            topViewVisible = value;
        }

        private void CheckFirstItemVisibility(int scroll)
        {
            // The threshold is the comments top plus 50 dp converted by PixelsConverter. If that
            // conversion gives 150 px and the top is 1200, scrollY 1349 counts as top and 1350
            // does not.
            var isInTop = scroll < commentsRecyclerView.Top + PixelsConverter.DpToPx(50);
            if (isInTop == _isInTop)
            {
                return;
            }

            _isInTop = isInTop;
            // The command receives the new state boxed as a bool.
            ChangeTopPosition?.Execute(_isInTop);
        }

        private void SetDisplayOptions()
        {
            // Requires a current activity at construction time.
            var display = CrossCurrentActivity.Current.Activity.WindowManager.DefaultDisplay;
            _displayMetrics = new Android.Util.DisplayMetrics();
            // With a null display the metrics keep their zero defaults, so HeightPixels is 0.
            if (display == null)
            {
                return;
            }

            display.GetMetrics(_displayMetrics);
        }

        public bool ScrollToTopWithAnimation
        {
            // The assigned value is ignored; any assignment scrolls to the comments top.
            set { ScrollTo(0, commentsRecyclerView.Top); }
        }

        public int HeightPixels => _displayMetrics.HeightPixels;
    }
}
