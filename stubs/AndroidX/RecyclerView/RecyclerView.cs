// Stand-in of the AndroidX libraries (recyclerview), written for this project: a recycler view creates and binds
// a view holder for every item of its adapter, in order, as its children (nothing scrolls or is recycled), when it
// is laid out: once it is attached to its window, as Android lays it out after OnCreate; the adapter's change
// notices add, rebind or remove those rows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const int Vertical = 1;
        public const int Horizontal = 0;
        public const int ScrollStateIdle = 0;

        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private RecycledViewPool _pool;
        private bool _layoutPending;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            var name = attrs?.GetAttributeValue(Android.Util.AttributeSet.AppNamespace, "layoutManager");
            if (name != null) SetLayoutManager(CreateLayoutManager(context, attrs, name));
        }

        /// <summary>The layout manager a layout names (app:layoutManager), made as RecyclerView makes it.</summary>
        private static LayoutManager CreateLayoutManager(Context context, IAttributeSet attrs, string name)
        {
            if (name.StartsWith(".", StringComparison.Ordinal)) name = "AndroidX.RecyclerView.Widget" + name;
            else if (!name.Contains('.')) name = "AndroidX.RecyclerView.Widget." + name;
            var type = LayoutInflater.AppTypes()
                .FirstOrDefault(t => typeof(LayoutManager).IsAssignableFrom(t) && !t.IsAbstract
                    && (string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.GetCustomAttributes(typeof(RegisterAttribute), false).Cast<RegisterAttribute>().FirstOrDefault()?.Name?.Replace('/', '.'), name, StringComparison.OrdinalIgnoreCase)))
                ?? throw new Java.Lang.IllegalStateException("Unable to find LayoutManager " + name);
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet), typeof(int), typeof(int) });
            return (LayoutManager)(withAttrs != null ? withAttrs.Invoke(new object[] { context, attrs, 0, 0 }) : Activator.CreateInstance(type, context));
        }

        /// <summary>
        /// With no layout manager, this stub falls back to wrap-content params, unlike
        /// RecyclerView, which throws IllegalStateException when it has no layout manager.
        /// </summary>
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => _layoutManager?.GenerateDefaultLayoutParams() ?? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => _layoutManager?.GenerateLayoutParams(Context, attrs) ?? new LayoutParams(Context, attrs);

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            var rowParams = @params as LayoutParams;
            if (rowParams == null || (_layoutManager != null && !_layoutManager.CheckLayoutParams(rowParams)))
            {
                rowParams = _layoutManager?.GenerateLayoutParams(@params ?? GenerateDefaultLayoutParams()) ?? new LayoutParams(@params ?? GenerateDefaultLayoutParams());
            }
            base.AddView(child, index, rowParams);
        }

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool HasFixedSize { get; set; }

        public override bool NestedScrollingEnabled { get; set; } = true;

        public ItemAnimator GetItemAnimator() => _itemAnimator;

        private ItemAnimator _itemAnimator;

        public void SetItemAnimator(ItemAnimator animator) => _itemAnimator = animator;

        public void SetItemViewCacheSize(int size)
        {
        }

        public RecycledViewPool GetRecycledViewPool() => _pool ??= new RecycledViewPool();

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);

        public virtual Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter == adapter) return;
            _adapter?.Detach(this);
            _adapter = adapter;
            _adapter?.Attach(this);
            Rebuild();
        }

        public LayoutManager GetLayoutManager() => _layoutManager;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            if (layout != null) layout.RecyclerView = this;
        }

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);

        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        /// <summary>The first row shown: every row is laid out here, so "scrolling" only moves this mark.</summary>
        internal int FirstVisiblePosition { get; private set; }

        public virtual void ScrollToPosition(int position)
        {
            FirstVisiblePosition = Math.Max(0, Math.Min(position, Math.Max(0, _holders.Count - 1)));
            NotifyScrolled();
        }

        public void SmoothScrollToPosition(int position) => ScrollToPosition(position);

        /// <summary>
        /// In this stub nothing moves and listeners are told of a zero offset, unlike RecyclerView,
        /// which scrolls by the given distance and reports it to its scroll listeners.
        /// </summary>
        public void ScrollBy(int x, int y) => NotifyScrolled();

        public void SmoothScrollBy(int dx, int dy) => NotifyScrolled();

        private void NotifyScrolled()
        {
            foreach (var listener in _scrollListeners.ToArray()) listener.OnScrolled(this, 0, 0);
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < _holders.Count ? _holders[position] : null;

        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);

        /// <summary>
        /// A view that is not one of the rows gives null in this stub, unlike RecyclerView, which
        /// throws IllegalArgumentException for a view that is not its direct child.
        /// </summary>
        public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);

        public int GetChildAdapterPosition(View child) => _holders.FindIndex(h => h.ItemView == child);

        public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);

        /// <summary>The row holders, in adapter order.</summary>
        public IReadOnlyList<ViewHolder> ViewHolders => _holders;

        private ViewHolder CreateAndBind(int position)
        {
            var viewType = _adapter.GetItemViewType(position);
            var holder = _adapter.OnCreateViewHolder(this, viewType);
            holder.ItemViewType = viewType;
            holder.Owner = this;
            _adapter.OnBindViewHolder(holder, position);
            return holder;
        }

        private void Insert(int position)
        {
            var holder = CreateAndBind(position);
            _holders.Insert(position, holder);
            AddView(holder.ItemView, position);
            if (IsAttachedToWindow) _adapter.OnViewAttachedToWindow(holder);
        }

        private void RemoveAt(int position)
        {
            var holder = _holders[position];
            _holders.RemoveAt(position);
            RemoveView(holder.ItemView);
            _adapter?.OnViewDetachedFromWindow(holder);
            _adapter?.OnViewRecycled(holder);
            holder.Owner = null;
        }

        /// <summary>Rows wait for the first layout while the list is not attached to a window.</summary>
        private bool LayoutPending() => _layoutPending |= !IsAttachedToWindow;

        internal void Rebuild()
        {
            if (LayoutPending()) return;
            while (_holders.Count > 0) RemoveAt(_holders.Count - 1);
            if (_adapter == null) return;
            var count = _adapter.ItemCount;
            for (var i = 0; i < count; i++) Insert(i);
            NotifyScrolled();
        }

        internal void OnItemRangeChanged(int start, int count)
        {
            if (LayoutPending()) return;
            for (var i = start; i < start + count && i < _holders.Count; i++)
            {
                var viewType = _adapter.GetItemViewType(i);
                if (viewType != _holders[i].ItemViewType)
                {
                    RemoveAt(i);
                    Insert(i);
                }
                else
                {
                    _adapter.OnBindViewHolder(_holders[i], i);
                }
            }
        }

        internal void OnItemRangeInserted(int start, int count)
        {
            if (LayoutPending()) return;
            for (var i = 0; i < count; i++) Insert(Math.Min(start + i, _holders.Count));
            NotifyScrolled();
        }

        internal void OnItemRangeRemoved(int start, int count)
        {
            if (LayoutPending()) return;
            for (var i = 0; i < count && start < _holders.Count; i++) RemoveAt(start);
            NotifyScrolled();
        }

        internal void OnItemMoved(int from, int to)
        {
            if (LayoutPending()) return;
            if (from < 0 || from >= _holders.Count || to < 0 || to >= _holders.Count) return;
            var holder = _holders[from];
            _holders.RemoveAt(from);
            RemoveView(holder.ItemView);
            _holders.Insert(to, holder);
            AddView(holder.ItemView, to);
        }

        internal int PositionOf(ViewHolder holder) => _holders.IndexOf(holder);

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (_layoutPending)
            {
                _layoutPending = false;
                Rebuild();
                return;
            }
            foreach (var holder in _holders.ToArray()) _adapter?.OnViewAttachedToWindow(holder);
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> _owners = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; set; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoPosition;

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            internal void Attach(RecyclerView owner)
            {
                _owners.Add(owner);
                OnAttachedToRecyclerView(owner);
            }

            internal void Detach(RecyclerView owner)
            {
                _owners.Remove(owner);
                OnDetachedFromRecyclerView(owner);
            }

            public void NotifyDataSetChanged() => Each(o => o.Rebuild());

            public void NotifyItemChanged(int position) => Each(o => o.OnItemRangeChanged(position, 1));

            /// <summary>
            /// The payload is dropped and rows are rebound through the two-argument
            /// OnBindViewHolder, unlike RecyclerView, which passes payloads to the three-argument
            /// overload.
            /// </summary>
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => NotifyItemChanged(position);

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Each(o => o.OnItemRangeChanged(positionStart, itemCount));

            public void NotifyItemInserted(int position) => Each(o => o.OnItemRangeInserted(position, 1));

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Each(o => o.OnItemRangeInserted(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => Each(o => o.OnItemRangeRemoved(position, 1));

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Each(o => o.OnItemRangeRemoved(positionStart, itemCount));

            public void NotifyItemMoved(int fromPosition, int toPosition) => Each(o => o.OnItemMoved(fromPosition, toPosition));

            private void Each(Action<RecyclerView> action)
            {
                foreach (var owner in _owners.ToArray()) action(owner);
            }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            public int ItemViewType { get; internal set; }

            internal RecyclerView Owner { get; set; }

            public int AdapterPosition => Owner?.PositionOf(this) ?? NoPosition;

            public int BindingAdapterPosition => AdapterPosition;

            public int AbsoluteAdapterPosition => AdapterPosition;

            public int LayoutPosition => AdapterPosition;

            public bool IsRecyclable { get; private set; } = true;

            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }

            public virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            public virtual LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs) => new LayoutParams(c, attrs);

            public virtual LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp) => new LayoutParams(lp);

            public virtual bool CheckLayoutParams(LayoutParams lp) => lp != null;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            public int ChildCount => RecyclerView?.ChildCount ?? 0;

            public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);

            public virtual void ScrollToPosition(int position) => RecyclerView?.ScrollToPosition(position);

            public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;
        }

        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener()
            {
            }

            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public abstract partial class ItemDecoration : Java.Lang.Object
        {
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
        }

        public partial class RecycledViewPool : Java.Lang.Object
        {
            /// <summary>
            /// Ignored in this stub; rows are never pooled or reused here.
            /// </summary>
            public void SetMaxRecycledViews(int viewType, int max)
            {
            }

            public void Clear()
            {
            }
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        /// <summary>
        /// The attributes are ignored in this stub, so a list inflated from a layout is always
        /// vertical and not reversed, unlike LinearLayoutManager, which reads orientation,
        /// reverseLayout and stackFromEnd from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public bool StackFromEnd { get; set; }

        /// <summary>How many rows a nested list prefetches; every row is made here anyway.</summary>
        public int InitialPrefetchItemCount { get; set; } = 2;

        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : Math.Min(RecyclerView?.FirstVisiblePosition ?? 0, ItemCount - 1);

        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        /// <summary>
        /// The last item always counts as visible in this stub, unlike LinearLayoutManager, which
        /// returns the last row actually on screen.
        /// </summary>
        public int FindLastVisibleItemPosition() => ItemCount - 1;

        public int FindLastCompletelyVisibleItemPosition() => ItemCount - 1;

        public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            // This stub takes any span count, including zero or a negative one, and lays out no
            // grid, unlike GridLayoutManager, which throws IllegalArgumentException for a span
            // count below 1.
            SpanCount = spanCount;
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    public partial class DefaultItemAnimator : RecyclerView.ItemAnimator
    {
    }
}
