// Stand-in of the AndroidX libraries (coordinatorlayout) and of the Material app bar, written for this project: a
// coordinator layout holds its children and each child's behavior (kept in its layout params); an app bar layout
// tells its offset listeners where it stands. Nothing is measured or scrolled, so the app bar has nothing to scroll
// (its scroll range is 0) and stands at offset 0.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.CoordinatorLayout.Widget
{
    public partial class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params) =>
            base.AddView(child, index, @params as LayoutParams ?? new LayoutParams(@params ?? GenerateDefaultLayoutParams()));

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams other) Behavior = other.Behavior;
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public Behavior Behavior { get; set; }
        }

        /// <summary>How a child of a coordinator layout reacts to its siblings' scrolls and moves.</summary>
        public abstract partial class Behavior : Java.Lang.Object
        {
            protected Behavior()
            {
            }

            protected Behavior(Context context, IAttributeSet attrs)
            {
            }

            protected Behavior(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>Whether the child follows a nested scroll that starts; nothing scrolls here, so it is never asked.</summary>
            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int axes, int type) => false;
        }
    }
}

namespace Google.Android.Material.AppBar
{
    public partial class AppBarLayout : LinearLayout
    {
        private readonly List<IOnOffsetChangedListener> _listeners = new List<IOnOffsetChangedListener>();

        public AppBarLayout(Context context) : base(context)
        {
        }

        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>Whether the bar is expanded (shown whole) or collapsed.</summary>
        public bool Expanded { get; private set; } = true;

        public void SetExpanded(bool expanded) => Expanded = expanded;

        /// <summary>How far the app bar can scroll off: nothing is measured here, so 0.</summary>
        public int TotalScrollRange => 0;

        /// <summary>Adds the listener, which hears the bar's offset (0) once the bar is laid out.</summary>
        public void AddOnOffsetChangedListener(IOnOffsetChangedListener listener)
        {
            _listeners.Add(listener);
            if (IsAttachedToWindow) listener.OnOffsetChanged(this, 0);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            foreach (var listener in _listeners.ToArray()) listener.OnOffsetChanged(this, 0);
        }

        public interface IOnOffsetChangedListener : IJavaObject
        {
            void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset);
        }

        public partial class Behavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
        {
            public Behavior()
            {
            }

            public Behavior(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            protected Behavior(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }
        }
    }
}
