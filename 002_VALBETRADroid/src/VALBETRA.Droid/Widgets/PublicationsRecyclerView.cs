/*
 * Makes a publications list on a PublicationsRecyclerAdapter that drives paging and scroll state
 * from one scroll listener. Each scroll event runs ScrolledCommand and sets IsInTop when the first
 * visible position is 3 or less. It runs ReloadCommand when a list longer than 10 items has its
 * last visible item within 10 of the end. The listener is added in the constructor, removed on
 * detach and re-added on the next attach. ReloadCommand runs on every qualifying scroll event, so
 * any de-duplication of requests belongs to the command.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.Adapters;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.widgets.PublicationsRecyclerView")]
    public sealed class PublicationsRecyclerView : MvxRecyclerView
    {
        /// <summary>
        /// Starts true, so a conditional scroll-to-top works before the first scroll.
        /// </summary>
        public bool IsInTop { get; set; } = true;

        public PublicationsRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs, 0, new PublicationsRecyclerAdapter())
        {
            AddOnScrollListener(
                _publicationsRecyclerViewScrollListener = new PublicationsRecyclerViewScrollListener());

            OverScrollMode = OverScrollMode.Never;
            // Tells RecyclerView that adapter changes never alter its own size, so item changes
            // skip a full relayout of the view.
            HasFixedSize = true;

            SetItemAnimator(new DefaultItemAnimator());
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (_publicationsRecyclerViewScrollListener == null)
            {
                AddOnScrollListener(
                    _publicationsRecyclerViewScrollListener = new PublicationsRecyclerViewScrollListener());
            }
        }

        protected override void OnDetachedFromWindow()
        {
            RemoveOnScrollListener(_publicationsRecyclerViewScrollListener);
            _publicationsRecyclerViewScrollListener = null;
            base.OnDetachedFromWindow();
        }

        public ICommand ReloadCommand { get; set; }

        public ICommand ScrolledCommand { get; set; }

        /// <summary>
        /// The value is a force flag: true always jumps to item 0, false jumps only when IsInTop.
        /// ScrollToPosition moves without animation.
        /// </summary>
        public bool ScrollToTopWithAnimation
        {
            set
            {
                if (value)
                {
                    ScrollToPosition(0);
                    return;
                }

                if (IsInTop)
                {
                    ScrollToPosition(0);
                }
            }
        }

        /// <summary>
        /// With 30 items and last visible position 21, the gap is 30 - 21 = 9 &lt; 10, so a request
        /// is allowed; at position 20 the gap is 10 and it is not. Lists of 10 or fewer never page.
        /// Count() enumerates the source, up to twice per call.
        /// </summary>
        public bool CanSendRequestForPublications(int lastVisiblePosition)
        {
            if ((Adapter.ItemsSource?.Count() ?? 0) <= 10)
            {
                return false;
            }
            return (Adapter.ItemsSource?.Count() ?? 0) - lastVisiblePosition < 10;
        }

        /// <summary>
        /// The JNI constructor lets the Android runtime create a managed wrapper for an existing
        /// Java instance.
        /// </summary>
        public class PublicationsRecyclerViewScrollListener : OnScrollListener
        {
            public PublicationsRecyclerViewScrollListener() { }
            public PublicationsRecyclerViewScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            private bool CanLoadPublications(PublicationsRecyclerView recyclerView)
            {
                // A last visible position of -1 (nothing visible) gives count + 1, at least 12
                // here, so no request is made.
                return recyclerView.CanSendRequestForPublications(GetLastVisibleItemPosition(recyclerView));
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                if (!(recyclerView is PublicationsRecyclerView publicationsList))
                {
                    return;
                }
                // Runs on every callback, including the one RecyclerView sends after a layout pass
                // with dx and dy of 0.
                publicationsList.ScrolledCommand?.Execute(null);
                publicationsList.IsInTop = CheckTopPosition(recyclerView);

                if (CanLoadPublications(publicationsList))
                {
                    publicationsList.ReloadCommand?.Execute(null);
                }
            }

            protected bool CheckTopPosition(RecyclerView recyclerView)
            {
                // Positions 0 to 3 count as top; -1 also passes.
                return GetFirstVisibleItemPosition(recyclerView) <= 3;
            }

            protected int GetFirstVisibleItemPosition(RecyclerView recyclerView)
            {
                return ((LinearLayoutManager)recyclerView.GetLayoutManager()).FindFirstVisibleItemPosition();
            }

            protected int GetLastVisibleItemPosition(RecyclerView recyclerView)
            {
                return ((LinearLayoutManager)recyclerView.GetLayoutManager()).FindLastVisibleItemPosition();
            }
        }
        /// <summary>
        /// Null only after a detach; OnAttachedToWindow checks that to re-add a listener without
        /// doubling it.
        /// </summary>
        private PublicationsRecyclerViewScrollListener _publicationsRecyclerViewScrollListener;
    }
}
