/*
 * Wraps every row, whatever its view type, in the meeting question view holder, each with a
 * binding context of its own.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Droid.ViewHolders.Meetings;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The questions of a meeting's agenda, each in its question view holder.
    /// </summary>
    public class MeetingQuestionsRecyclerAdapter : MvxRecyclerAdapter
    {
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            // The base InflateViewForHolder still picks the layout from viewType; only the holder
            // type is fixed here.
            return new MeetingQuestionsRecyclerViewRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }
    }
}
