// Stand-in of Google's FlexboxLayout for Android (Android.Flexbox), written for this project: the recycler view's
// flexbox layout manager, whose rows take its layout params; nothing is measured or wrapped.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Android.Flexbox
{
    [Register("com/google/android/flexbox/FlexboxLayoutManager")]
    public partial class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
        public FlexboxLayoutManager(Context context)
        {
        }

        /// <summary>
        /// The attributes are ignored here; the library sets its flex direction from the
        /// orientation and reverse layout attributes.
        /// </summary>
        public FlexboxLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
        }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override RecyclerView.LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs) => new LayoutParams(c, attrs);

        public override RecyclerView.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp) => new LayoutParams(lp);

        public override bool CheckLayoutParams(RecyclerView.LayoutParams lp) => lp is LayoutParams;

        public new partial class LayoutParams : RecyclerView.LayoutParams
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
    }
}
