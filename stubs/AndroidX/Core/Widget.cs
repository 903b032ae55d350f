// Stand-in of the AndroidX libraries (core), written for this project: a nested scroll view holds its content and
// its scroll position; scrolling (ScrollTo) tells its scroll listener. Nothing is measured, so any position is taken.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView : FrameLayout
    {
        private IOnScrollChangeListener _listener;

        public NestedScrollView(Context context) : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetOnScrollChangeListener(IOnScrollChangeListener listener) => _listener = listener;

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            _listener?.OnScrollChange(this, l, t, oldl, oldt);
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }
    }
}
