// Stand-in of the AndroidX libraries (constraintlayout), written for this project: a constraint layout holds its
// children and their constraints (kept in their layout params); a constraint set copies, changes and applies them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
    public partial class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected ConstraintLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params) =>
            base.AddView(child, index, @params as LayoutParams ?? new LayoutParams(@params ?? GenerateDefaultLayoutParams()));

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public const int ParentId = 0;
            public const int Unset = -1;

            public int TopToTop = Unset;
            public int TopToBottom = Unset;
            public int BottomToBottom = Unset;
            public int BottomToTop = Unset;
            public int LeftToLeft = Unset;
            public int LeftToRight = Unset;
            public int RightToRight = Unset;
            public int RightToLeft = Unset;
            public int StartToStart = Unset;
            public int StartToEnd = Unset;
            public int EndToEnd = Unset;
            public int EndToStart = Unset;
            public float HorizontalBias = 0.5f;
            public float VerticalBias = 0.5f;
            public string DimensionRatio;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Copies only the twelve anchors, so biases and dimension ratio fall back to their
            /// defaults, and a constraint set's Clone and ApplyTo, which copy through here, drop
            /// them; AndroidX's ConstraintSet keeps them.
            /// </summary>
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams other)
                {
                    TopToTop = other.TopToTop;
                    TopToBottom = other.TopToBottom;
                    BottomToBottom = other.BottomToBottom;
                    BottomToTop = other.BottomToTop;
                    LeftToLeft = other.LeftToLeft;
                    LeftToRight = other.LeftToRight;
                    RightToRight = other.RightToRight;
                    RightToLeft = other.RightToLeft;
                    StartToStart = other.StartToStart;
                    StartToEnd = other.StartToEnd;
                    EndToEnd = other.EndToEnd;
                    EndToStart = other.EndToStart;
                }
            }

            /// <summary>
            /// Reads only the twelve anchor attributes from the app namespace; bias, dimension
            /// ratio and the other constraint attributes in the layout are ignored here, unlike
            /// AndroidX, which parses them too.
            /// </summary>
            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                if (attrs == null) return;
                TopToTop = Anchor(attrs, "layout_constraintTop_toTopOf");
                TopToBottom = Anchor(attrs, "layout_constraintTop_toBottomOf");
                BottomToBottom = Anchor(attrs, "layout_constraintBottom_toBottomOf");
                BottomToTop = Anchor(attrs, "layout_constraintBottom_toTopOf");
                LeftToLeft = Anchor(attrs, "layout_constraintLeft_toLeftOf");
                LeftToRight = Anchor(attrs, "layout_constraintLeft_toRightOf");
                RightToRight = Anchor(attrs, "layout_constraintRight_toRightOf");
                RightToLeft = Anchor(attrs, "layout_constraintRight_toLeftOf");
                StartToStart = Anchor(attrs, "layout_constraintStart_toStartOf");
                StartToEnd = Anchor(attrs, "layout_constraintStart_toEndOf");
                EndToEnd = Anchor(attrs, "layout_constraintEnd_toEndOf");
                EndToStart = Anchor(attrs, "layout_constraintEnd_toStartOf");
            }

            private static int Anchor(IAttributeSet attrs, string name)
            {
                var value = attrs.GetAttributeValue(AttributeSet.AppNamespace, name);
                if (value == null) return Unset;
                return value == "parent" ? ParentId : attrs.GetAttributeResourceValue(AttributeSet.AppNamespace, name, Unset);
            }
        }
    }

    public partial class ConstraintSet : Java.Lang.Object
    {
        public const int ParentId = 0;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;
        public const int Bottom = 4;
        public const int Baseline = 5;
        public const int Start = 6;
        public const int End = 7;
        public const int MatchConstraint = 0;
        public const int WrapContent = -2;

        private readonly Dictionary<int, ConstraintLayout.LayoutParams> _constraints = new Dictionary<int, ConstraintLayout.LayoutParams>();
        private readonly Dictionary<int, ViewStates> _visibility = new Dictionary<int, ViewStates>();

        public void Clone(ConstraintLayout constraintLayout)
        {
            _constraints.Clear();
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                _constraints[child.Id] = new ConstraintLayout.LayoutParams(child.LayoutParameters ?? new ConstraintLayout.LayoutParams(-2, -2));
            }
        }

        private ConstraintLayout.LayoutParams Of(int viewId) =>
            _constraints.TryGetValue(viewId, out var constraints) ? constraints : _constraints[viewId] = new ConstraintLayout.LayoutParams(-2, -2);

        public void Connect(int startId, int startSide, int endId, int endSide)
        {
            var c = Of(startId);
            switch (startSide)
            {
                // Any end side other than the matching one is taken as the opposite side, where
                // AndroidX throws for a side that cannot pair; Baseline is not handled.
                case Top: if (endSide == Top) { c.TopToTop = endId; c.TopToBottom = -1; } else { c.TopToBottom = endId; c.TopToTop = -1; } break;
                case Bottom: if (endSide == Bottom) { c.BottomToBottom = endId; c.BottomToTop = -1; } else { c.BottomToTop = endId; c.BottomToBottom = -1; } break;
                // Left, right, start and end set one anchor without unsetting its opposite, unlike
                // AndroidX, which unsets it as the top and bottom cases do here.
                case Left: if (endSide == Left) c.LeftToLeft = endId; else c.LeftToRight = endId; break;
                case Right: if (endSide == Right) c.RightToRight = endId; else c.RightToLeft = endId; break;
                case Start: if (endSide == Start) c.StartToStart = endId; else c.StartToEnd = endId; break;
                case End: if (endSide == End) c.EndToEnd = endId; else c.EndToStart = endId; break;
            }
        }

        /// <summary>
        /// The margin is ignored here; AndroidX stores it with the connection.
        /// </summary>
        public void Connect(int startId, int startSide, int endId, int endSide, int margin) => Connect(startId, startSide, endId, endSide);

        public void Clear(int viewId) => _constraints.Remove(viewId);

        public void Clear(int viewId, int anchor)
        {
            var c = Of(viewId);
            switch (anchor)
            {
                case Top: c.TopToTop = c.TopToBottom = -1; break;
                case Bottom: c.BottomToBottom = c.BottomToTop = -1; break;
                case Left: c.LeftToLeft = c.LeftToRight = -1; break;
                case Right: c.RightToRight = c.RightToLeft = -1; break;
                case Start: c.StartToStart = c.StartToEnd = -1; break;
                case End: c.EndToEnd = c.EndToStart = -1; break;
            }
        }

        public void SetVisibility(int viewId, int visibility) => _visibility[viewId] = (ViewStates)visibility;

        public void ConstrainHeight(int viewId, int height) => Of(viewId).Height = height;

        public void ConstrainWidth(int viewId, int width) => Of(viewId).Width = width;

        public void ApplyTo(ConstraintLayout constraintLayout)
        {
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                if (_constraints.TryGetValue(child.Id, out var constraints)) child.LayoutParameters = new ConstraintLayout.LayoutParams(constraints);
                if (_visibility.TryGetValue(child.Id, out var visibility)) child.Visibility = visibility;
            }
        }
    }
}
