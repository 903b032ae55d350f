using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.ViewHolders.Meetings;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The voting results of a meeting's questions, each in its result view holder (its chart of the votes).
    /// </summary>
    public class MeetingVotingResultRecyclerAdapter : MvxRecyclerAdapter
    {
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MeetingVotingResultRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }
    }
}
