// Stand-in of Mono.Android (the Android host), written for this project: a view that holds children, in order.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract partial class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        IViewParent IViewParent.Parent => Parent;

        public int ChildCount => _children.Count;

        public bool ClipToPadding { get; set; }

        public bool ClipChildren { get; set; }

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end simply appends here, whereas Android throws
            // IndexOutOfBoundsException for an index greater than ChildCount; a negative index
            // appends in both.
            if (index < 0 || index > _children.Count) _children.Add(child);
            else _children.Insert(index, child);
            if (IsAttachedToWindow) child.DispatchAttachedToWindow();
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            var index = _children.IndexOf(view);
            if (index >= 0) RemoveViewAt(index);
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child.Parent = null;
            // The child is told it left the window even when this group was never attached;
            // Android dispatches the detach only while the group is attached.
            child.DispatchDetachedFromWindow();
            OnViewRemoved(child);
        }

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0) RemoveViewAt(_children.Count - 1);
        }

        public void RemoveViews(int start, int count)
        {
            for (var i = 0; i < count; i++) RemoveViewAt(start);
        }

        public override void Draw(Android.Graphics.Canvas canvas)
        {
            base.Draw(canvas);
            DispatchDraw(canvas);
        }

        /// <summary>Draws the children (nothing is drawn here: each child's Draw runs on a canvas that records nothing).</summary>
        protected virtual void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            foreach (var child in _children.ToArray()) child.Draw(canvas);
        }

        /// <summary>Whether the group may take touches from its children (nothing scrolls here, so it never takes them).</summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// Only forwards up the parent chain; Android also records the request on each group, so
        /// that group's later interception checks honour it.
        /// </summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>The layout params a child inflated into this group takes from its XML attributes.</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

        protected internal override View FindViewTraversal(int id)
        {
            var self = base.FindViewTraversal(id);
            if (self != null) return self;
            foreach (var child in _children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal void ClearFocusedDescendant()
        {
            FindFocus()?.ClearFocus();
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in _children.ToArray()) child.DispatchAttachedToWindow();
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in _children.ToArray()) child.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public int Width;
            public int Height;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
            {
                Width = AttributeSet.ToLayoutSize(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_width"));
                Height = AttributeSet.ToLayoutSize(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_height"));
            }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin;
            public int TopMargin;
            public int RightMargin;
            public int BottomMargin;

            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams margins)
                {
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
                }
            }

            public MarginLayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                var all = AttributeSet.ToDimension(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_margin"), 0);
                // A side's own attribute wins over layout_margin here; in Android a layout_margin
                // value, when present, sets all four sides and the side attributes are ignored.
                LeftMargin = AttributeSet.ToDimension(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginStart") ?? attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginLeft"), all);
                TopMargin = AttributeSet.ToDimension(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginTop"), all);
                RightMargin = AttributeSet.ToDimension(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginEnd") ?? attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginRight"), all);
                BottomMargin = AttributeSet.ToDimension(context, attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_marginBottom"), all);
            }

            /// <summary>
            /// Start and end are the left and right fields here; Android keeps separate start and
            /// end margins and resolves them by layout direction, so right-to-left layouts differ.
            /// </summary>
            public int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }

            public int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
