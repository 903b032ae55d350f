/*
 * Builds a group list on a GroupListRecyclerAdapter, tuned for group_list_item rows with a larger
 * view cache and pool, prefetching and no item animations. It tracks whether the list is near its
 * top. A scroll listener sets IsInTop when the first visible position is 3 or less; it is added in
 * the constructor, dropped on detach and re-added on the next attach. ScrollToTopWithAnimation
 * jumps to position 0, either unconditionally or only when IsInTop.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.Adapters;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.widgets.GroupListRecyclerView")]
    public sealed class GroupListRecyclerView : MvxRecyclerView
    {
        /// <summary>
        /// Starts true, so a conditional scroll-to-top request works before any scroll has
        /// happened.
        /// </summary>
        public bool IsInTop { get; set; } = true;

        private GroupListRecyclerViewScrollListener groupListRecyclerViewScrollListener;

        public GroupListRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0, new GroupListRecyclerAdapter())
        {
            AddOnScrollListener(groupListRecyclerViewScrollListener = new GroupListRecyclerViewScrollListener());

            OverScrollMode = OverScrollMode.Never;

            // Keeps up to 20 off-screen rows bound and 20 group_list_item views pooled, which cuts
            // re-inflation when scrolling back and forth.
            SetItemViewCacheSize(20);
            GetRecycledViewPool().SetMaxRecycledViews(Resource.Layout.group_list_item, 20);
            ((LinearLayoutManager)GetLayoutManager()).InitialPrefetchItemCount = 10;

            // Without an item animator, item changes appear at once instead of animating.
            SetItemAnimator(null);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Null only after a detach; the first attach after construction finds the listener set
            // and skips re-adding it.
            if (groupListRecyclerViewScrollListener == null)
            {
                AddOnScrollListener(groupListRecyclerViewScrollListener = new GroupListRecyclerViewScrollListener());
            }
        }

        protected override void OnDetachedFromWindow()
        {
            RemoveOnScrollListener(groupListRecyclerViewScrollListener);
            groupListRecyclerViewScrollListener = null;
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// true always jumps to item 0. false jumps only near the top: a first visible position of
        /// 2 jumps, 5 stays put. ScrollToPosition moves without animation.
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
    }

    public class GroupListRecyclerViewScrollListener : RecyclerView.OnScrollListener
    {
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // Any other host view is ignored rather than cast.
            if (recyclerView is GroupListRecyclerView publicationsList)
            {
                publicationsList.IsInTop = CheckTopPosition(recyclerView);
            }
        }

        protected bool CheckTopPosition(RecyclerView recyclerView)
        {
            // Positions 0 to 3 count as top. -1 (nothing visible) also passes, so an empty list
            // reads as at the top.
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
}
