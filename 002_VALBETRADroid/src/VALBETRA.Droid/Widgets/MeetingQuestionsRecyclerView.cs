/*
 * Recycler view declared in layout XML that brings its own adapter: the constructor passes a new
 * MeetingQuestionsRecyclerAdapter, with 0 as the third argument, to the base constructor.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using VALBETRA.Droid.Adapters;
using VALBETRA.Droid.CustomControls;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.widgets.MeetingQuestionsRecyclerView")]
    public class MeetingQuestionsRecyclerView : MvxRecyclerView
    {
        #region Constructors
        public MeetingQuestionsRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs, 0, new MeetingQuestionsRecyclerAdapter())
        {
        }
        #endregion
    }
}
