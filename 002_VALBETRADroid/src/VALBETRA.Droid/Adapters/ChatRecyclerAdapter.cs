/*
 * Creates and fills chat message rows. The view type is a layout resource id, so the switch maps
 * that layout to the message view holder written for it. Binding runs MvvmCross's data binding
 * first and then the holder's own Bind. Recycling clears a holder's images before the base adapter
 * takes it back.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Droid.ViewHolders.Messages;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The chat's messages: each in the layout ChatTemplateSelector picks for it, filled by the message view holder
    /// written for that layout; the layouts without one are rows bound to their message.
    /// </summary>
    public class ChatRecyclerAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// The binding context passed here becomes BindingContext, whose LayoutInflaterHolder every
        /// row's own context reuses in OnCreateViewHolder.
        /// </summary>
        public ChatRecyclerAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each row gets a binding context of its own, so its bindings follow that row's data
            // context. The null-conditional leaves the inflater holder null when the adapter has
            // no binding context.
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            var view = InflateViewForHolder(parent, viewType, itemBindingContext);

            // Six layouts get a dedicated holder. Any other layout id falls to the plain MvvmCross
            // holder, which only runs the layout's bindings and never has Bind called on it.
            return viewType switch
            {
                Resource.Layout.viewholder_text_personal_message => new TextMessagePersonalOtherViewHolder(view, itemBindingContext),
                Resource.Layout.viewholder_image_personal_message => new ImageMessagePersonalOtherViewHolder(view, itemBindingContext),
                Resource.Layout.viewholder_file_personal_message => new FileMessagePersonalOtherViewHolder(view, itemBindingContext),
                Resource.Layout.viewholder_deleted_pesonal_message => new DeletedMessagePersonalOtherViewHolder(view, itemBindingContext),
                Resource.Layout.viewholder_file_group_message => new FileMessageGroupOtherViewHolder(view, itemBindingContext),
                Resource.Layout.viewholder_file_message => new FileMessageMineViewHolder(view, itemBindingContext),
                _ => new MvxRecyclerViewHolder(view, itemBindingContext)
            };
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The base call sets the row's data context first, so Bind below runs after the layout
            // bindings already point at this item.
            base.OnBindViewHolder(holder, position);

            // Both checks must pass. A plain holder, or an item that is not a MessagePOCO, keeps
            // its layout bindings alone.
            if (holder is IMessageViewHolder messageViewHolder && GetItem(position) is MessagePOCO message)
                messageViewHolder.Bind(message);
        }

        /// <summary>
        /// Images are cleared before the base recycles the holder, so a reused row does not show an
        /// image from the message it held before. The as-cast passes holders of other types through
        /// untouched.
        /// </summary>
        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            (holder as IMessageViewHolder)?.ClearImages();
            base.OnViewRecycled(holder);
        }
    }
}
