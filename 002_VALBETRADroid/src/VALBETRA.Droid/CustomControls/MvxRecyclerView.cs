using Android.Content;
using Android.Util;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.CustomControls
{
    /// <summary>
    /// The project's bindable recycler view: MvvmCross's, under the project's own name that the screens' layouts use.
    /// </summary>
    public class MvxRecyclerView : MvvmCross.DroidX.RecyclerView.MvxRecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter)
            : base(context, attrs, defStyle, adapter)
        {
        }
    }
}
