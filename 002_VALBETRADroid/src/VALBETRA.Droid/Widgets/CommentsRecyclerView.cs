/*
 * Displays a comment list that asks its bound view model for more items as the user scrolls near
 * the end, and reports whether the list is at its top. CommentsRecyclerView holds the paging
 * flags, commands and threshold. CommentsScrollListener reads them on each scroll event: it
 * updates IsInTop, calls CanSendRequestForMessages with the last visible position, and executes
 * ReloadCommand when that returns true. The listener is added in the two-argument constructor, and
 * again in OnAttachedToWindow whenever OnDetachedFromWindow has cleared it.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Adapters;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.widgets.CommentsRecyclerView")]
    public sealed class CommentsRecyclerView : MvxRecyclerView
    {
        /// <summary>
        /// Kept so the same instance can be removed on detach; it is null between a detach and the
        /// next attach.
        /// </summary>
        private CommentsScrollListener _chatScrollListener;
        private View _scrollToTopView;
        private bool _isInTop = false;
        /// <summary>
        /// Number of items left beyond the last visible position below which another page is
        /// requested.
        /// </summary>
        private int _messageCountBeforeLoadPage = 10;

        /// <summary>
        /// Layout ids used as view-type keys for the shared recycled view pool.
        /// </summary>
        private readonly int[] rcLayouts = new[]
        {
            Resource.Layout.item_comment_documents,
            Resource.Layout.item_comment
        };

        public CommentsRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// XML-inflation path: installs a CommentsRecyclerAdapter, turns off the overscroll effect
        /// and enlarges view caching so scrolling back over already bound comments reuses views.
        /// </summary>
        public CommentsRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0,
            new CommentsRecyclerAdapter())
        {
            OverScrollMode = OverScrollMode.Never;
            AddOnScrollListener(_chatScrollListener = new CommentsScrollListener());
            SetItemViewCacheSize(40);

            foreach (var layout in rcLayouts)
            {
                // Keeps up to 20 spare views for each of the two comment layouts instead of the
                // pool's default.
                GetRecycledViewPool().SetMaxRecycledViews(layout, 20);
            }
        }

        public CommentsRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public CommentsRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) :
            base(context, attrs, defStyle, adapter)
        {
        }
        
        public void SetScrollToTopView(View scrollToTopView)
        {
            _scrollToTopView = scrollToTopView;
        }

        public bool IsLoadingMessages { get; set; }
        public bool CanLoadMessages { get; set; }

        public ICommand ReloadCommand { get; set; }
        public ICommand ChangeTopPosition { get; set; }

        public bool ScrollToTopWithAnimation
        {
            // Any assigned value jumps straight to position 0; the value itself is not read.
            set => ScrollToPosition(0);
        }

        public bool IsInTop
        {
            get => _isInTop;
            // Runs ChangeTopPosition on every assignment, even when the value is unchanged. It
            // then hides the scroll-to-top view while at the top and shows it otherwise. Without a
            // view from SetScrollToTopView, only the command runs.
            set
            {
                _isInTop = value;
                ChangeTopPosition?.Execute(value);
                if (_scrollToTopView is null)
                    return;
                _scrollToTopView.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Returns false while a load is running or paging is disabled. Otherwise it returns true
        /// when fewer than _messageCountBeforeLoadPage items lie beyond the last visible position.
        /// Example: 50 items with position 42 visible gives 8, which is below 10, so a request is
        /// allowed. With no ItemsSource the difference is null and the comparison yields false.
        /// </summary>
        public bool CanSendRequestForMessages(int lastVisiblePosition)
        {
            if (IsLoadingMessages || !CanLoadMessages)
                return false;
            
            var count = Adapter.ItemsSource?.Count() - lastVisiblePosition;
            var fixedCount = _messageCountBeforeLoadPage;
            return count < fixedCount;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (_chatScrollListener == null)
            {
                AddOnScrollListener(_chatScrollListener = new CommentsScrollListener());
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // Removing and clearing the listener lets OnAttachedToWindow add a fresh one, so a
            // reattached view holds a single listener.
            RemoveOnScrollListener(_chatScrollListener);
            _chatScrollListener = null;
            base.OnDetachedFromWindow();
        }
    }

    /// <summary>
    /// Scroll listener built on DetectChatTopScrollListener, whose CheckTopPosition and
    /// GetLastVisibleItemPosition feed the list's top flag and its paging check.
    /// </summary>
    public class CommentsScrollListener : DetectChatTopScrollListener
    {
        public CommentsScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CommentsScrollListener()
        {
        }

        private bool CanLoadMessages(CommentsRecyclerView recyclerView)
        {
            return recyclerView.CanSendRequestForMessages(GetLastVisibleItemPosition(recyclerView));
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            var commentsRc = recyclerView as CommentsRecyclerView;
            // Assigned on every scroll callback, so ChangeTopPosition executes for each one.
            commentsRc.IsInTop = CheckTopPosition(recyclerView);

            // ReloadCommand can fire on consecutive callbacks until the bound code sets
            // IsLoadingMessages or clears CanLoadMessages.
            if (CanLoadMessages(commentsRc))
            {
                (recyclerView as CommentsRecyclerView)?.ReloadCommand?.Execute(null);
            }

            // A negative dy means scrolling toward the start of the list. The keyboard is hidden
            // only when the current activity is a BaseActivity<BaseViewModel>.
            if (dy < 0)
            {
                (CrossCurrentActivity.Current.Activity as BaseActivity<BaseViewModel>)?.HideKeyboard();
            }
        }
    }
}
