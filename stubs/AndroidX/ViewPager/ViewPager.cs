// Stand-in of the AndroidX libraries (viewpager), written for this project: a pager instantiates every page of its
// adapter into itself; the current page is a number that a swipe (SetCurrentItem) changes, telling the listeners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public partial class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private readonly List<Java.Lang.Object> _pages = new List<Java.Lang.Object>();
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int OffscreenPageLimit { get; set; } = 1;

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>Raised when the pages were made again (a new adapter, or its data changed).</summary>
        internal event Action Populated;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter?.SetOwner(null);
                _adapter = value;
                _adapter?.SetOwner(this);
                _currentItem = 0;
                Populate();
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, false);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // Out-of-range items are ignored here, while AndroidX ViewPager clamps them to the
            // first or last page.
            if (_adapter == null || item < 0 || item >= _adapter.Count) return;
            var changed = item != _currentItem;
            _currentItem = item;
            if (!changed) return;
            _adapter.SetPrimaryItem(this, item, item < _pages.Count ? _pages[item] : null);
            // Only OnPageSelected is raised and smoothScroll is ignored; AndroidX scrolls and also
            // reports OnPageScrolled and OnPageScrollStateChanged, which this stub never calls.
            foreach (var listener in _listeners.ToArray()) listener.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        public void ClearOnPageChangeListeners() => _listeners.Clear();

        internal void Populate()
        {
            if (_adapter != null)
            {
                for (var i = 0; i < _pages.Count; i++) _adapter.DestroyItem(this, i, _pages[i]);
            }
            _pages.Clear();
            RemoveAllViews();
            if (_adapter == null)
            {
                Populated?.Invoke();
                return;
            }
            _adapter.StartUpdate(this);
            // Every page is instantiated, unlike AndroidX, which keeps only pages within
            // OffscreenPageLimit of the current one and, on a data change, asks GetItemPosition so
            // unchanged pages are kept.
            for (var i = 0; i < _adapter.Count; i++) _pages.Add(_adapter.InstantiateItem(this, i));
            if (_currentItem >= _adapter.Count) _currentItem = Math.Max(0, _adapter.Count - 1);
            if (_pages.Count > 0) _adapter.SetPrimaryItem(this, _currentItem, _pages[_currentItem]);
            _adapter.FinishUpdate(this);
            Populated?.Invoke();
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);

            void OnPageScrollStateChanged(int state);
        }

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        private ViewPager _owner;

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        /// <summary>
        /// This stub throws IllegalStateException, while AndroidX PagerAdapter throws
        /// UnsupportedOperationException with the same message.
        /// </summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.IllegalStateException("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual float GetPageWidth(int position) => 1f;

        public void NotifyDataSetChanged() => _owner?.Populate();

        internal void SetOwner(ViewPager owner) => _owner = owner;
    }
}
