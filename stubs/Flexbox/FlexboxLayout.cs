// Stand-in of Google's FlexboxLayout for Android (Android.Flexbox), written for this project: a flexbox layout holds
// its children, its direction and each child's alignment (kept in its layout params); nothing is measured.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Flexbox
{
    [Register("com/google/android/flexbox/FlexboxLayout")]
    public partial class FlexboxLayout : ViewGroup
    {
        public FlexboxLayout(Context context) : base(context)
        {
        }

        public FlexboxLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected FlexboxLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>One of <see cref="Android.Flexbox.FlexDirection"/>'s values.</summary>
        public int FlexDirection { get; set; }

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
                // Only AlignSelf is copied here; the library's copy also carries order, flex grow
                // and shrink, basis percent, min and max sizes and wrap-before.
                if (source is LayoutParams other) AlignSelf = other.AlignSelf;
            }

            /// <summary>
            /// AlignSelf stays Auto here; the library also reads layout_alignSelf and the other
            /// flex attributes.
            /// </summary>
            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            /// <summary>One of <see cref="Android.Flexbox.AlignSelf"/>'s values.</summary>
            public int AlignSelf { get; set; } = Android.Flexbox.AlignSelf.Auto;
        }
    }

    public static class FlexDirection
    {
        public const int Row = 0;
        public const int RowReverse = 1;
        public const int Column = 2;
        public const int ColumnReverse = 3;
    }

    public static class AlignItems
    {
        public const int FlexStart = 0;
        public const int FlexEnd = 1;
        public const int Center = 2;
        public const int Baseline = 3;
        public const int Stretch = 4;
    }

    public static class AlignSelf
    {
        public const int Auto = -1;
        public const int FlexStart = AlignItems.FlexStart;
        public const int FlexEnd = AlignItems.FlexEnd;
        public const int Center = AlignItems.Center;
        public const int Baseline = AlignItems.Baseline;
        public const int Stretch = AlignItems.Stretch;
    }
}
