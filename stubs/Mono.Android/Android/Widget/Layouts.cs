// Stand-in of Mono.Android (the Android host), written for this project: the framework's layouts, which here
// only hold their children (nothing is measured).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            /// <summary>
            /// layout_gravity is not read, so Gravity stays NoGravity, while Android reads it and
            /// defaults to unspecified (-1); FrameLayout does not override GenerateLayoutParams
            /// here, so inflated children get MarginLayoutParams, unlike Android.
            /// </summary>
            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public GravityFlags Gravity;
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new partial class LayoutParams : MarginLayoutParams
        {
            public float Weight;
            public GravityFlags Gravity;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                // Only layout_weight is read; Android also reads layout_gravity, whose default
                // there is -1, not 0.
                Weight = attrs?.GetAttributeFloatValue(AttributeSet.AndroidNamespace, "layout_weight", 0) ?? 0;
            }
        }
    }
}
