/*
 * Gives every row the same layout id as its view type and inflates that id through the row's
 * binding context, so all groups share one row layout whatever the item.
 */
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The list of groups: every group in a group_list_item row.
    /// </summary>
    public class GroupListRecyclerAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// The position is ignored. With a single view type, any recycled row can hold any group.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return Resource.Layout.group_list_item;
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            // Inflating through the binding context attaches the row's bindings. Passing false
            // leaves attaching to the RecyclerView.
            return bindingContext.BindingInflate(viewType, parent, false);
        }
    }
}
