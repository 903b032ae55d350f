/*
 * Recycler view declared in layout XML that brings its own adapter: the constructor passes a new
 * MeetingVotingResultRecyclerAdapter, with 0 as the third argument, to the base constructor.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using VALBETRA.Droid.Adapters;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.widgets.MeetingVotingResultRecyclerView")]
    public class MeetingVotingResultRecyclerView : MvxRecyclerView
    {
        #region Constructors
        public MeetingVotingResultRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs, 0, new MeetingVotingResultRecyclerAdapter())
        {
        }
        #endregion
    }
}
