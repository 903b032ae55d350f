/*
 * Makes a recycler view that records whether its first visible item is position 0, and reacts to
 * its adapter's ScrollToTop event by smooth-scrolling to position 0 only when it is already at the
 * top. A DetectChatTopScrollListener writes IsInTop after every scroll. The adapter handler and
 * the listener are wired in the constructor, torn down on detach and wired again on the next
 * attach. The listener field being null is what tells attach to rebuild.
 */
using System;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.Adapters;
using MvvmCross.DroidX.RecyclerView;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.widgets.BaseMvxRecyclerView")]
    public sealed class BaseMvxRecyclerView : MvxRecyclerView
    {
        /// <summary>
        /// Written by the scroll listener after each scroll. It starts false, so ScrollToTop
        /// requests are ignored until the list has scrolled at least once with item 0 first
        /// visible.
        /// </summary>
        public bool IsInTop { get; set; }

        /// <summary>
        /// Null only between a detach and the next attach; OnAttachedToWindow uses that null to
        /// know it must add a listener and resubscribe.
        /// </summary>
        private DetectChatTopScrollListener _listener;

        /// <summary>
        /// Inflation constructor that always supplies a new BaseMvxRecyclerAdapter, so the cast
        /// below holds.
        /// </summary>
        public BaseMvxRecyclerView(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs, 0, new BaseMvxRecyclerAdapter())
        {
            OverScrollMode = Android.Views.OverScrollMode.Never;
            _listener = new DetectChatTopScrollListener();
            ((BaseMvxRecyclerAdapter)Adapter).ScrollToTop += ScrollToTop;
            AddOnScrollListener(_listener);
        }

        /// <summary>
        /// The cast below requires the supplied adapter to be a BaseMvxRecyclerAdapter; any other
        /// type throws InvalidCastException here.
        /// </summary>
        public BaseMvxRecyclerView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle,
            IMvxRecyclerAdapter adapter)
            : base(context, attrs, defStyle, adapter)
        {
            OverScrollMode = Android.Views.OverScrollMode.Never;
            _listener = new DetectChatTopScrollListener();
            ((BaseMvxRecyclerAdapter)Adapter).ScrollToTop += ScrollToTop;
            AddOnScrollListener(_listener);
        }

        public string QueryText
        {
            set
            {
                ((BaseMvxRecyclerAdapter)Adapter).QueryText = value;
            }
        }

        /// <summary>
        /// Follows new content up to position 0 only when the user is already at the top, so a
        /// reader further down keeps their place.
        /// </summary>
        private void ScrollToTop(object sender, EventArgs e)
        {
            if (IsInTop)
                SmoothScrollToPosition(0);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // After construction the listener is already set, so the first attach skips this block
            // and nothing is subscribed twice.
            if (_listener == null)
            {
                _listener = new DetectChatTopScrollListener();
                AddOnScrollListener(_listener);
                if (Adapter is BaseMvxRecyclerAdapter adapter)
                    adapter.ScrollToTop += ScrollToTop;
            }
        }

        /// <summary>
        /// Removing the handler means the adapter's event no longer references this view once it is
        /// detached.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            if (Adapter is BaseMvxRecyclerAdapter adapter)
                adapter.ScrollToTop -= ScrollToTop;
            RemoveOnScrollListener(_listener);
            _listener = null;

            base.OnDetachedFromWindow();
        }
    }

    public class DetectChatTopScrollListener : RecyclerView.OnScrollListener
    {
        public DetectChatTopScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        public DetectChatTopScrollListener()
        {
        }

        /// <summary>
        /// Requires the host to be a BaseMvxRecyclerView, or the cast throws.
        /// </summary>
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            ((BaseMvxRecyclerView)recyclerView).IsInTop = CheckTopPosition(recyclerView);
        }

        protected bool CheckTopPosition(RecyclerView recyclerView)
        {
            return GetFirstVisibleItemPosition(recyclerView) == 0;
        }

        protected int GetFirstVisibleItemPosition(RecyclerView recyclerView)
        {
            // Requires a LinearLayoutManager. It returns -1 (NO_POSITION) when nothing is visible,
            // which CheckTopPosition treats as not at the top.
            return ((LinearLayoutManager)recyclerView.GetLayoutManager()).FindFirstVisibleItemPosition();
        }

        protected int GetLastVisibleItemPosition(RecyclerView recyclerView)
        {
            return ((LinearLayoutManager)recyclerView.GetLayoutManager()).FindLastVisibleItemPosition();
        }
    }
}
