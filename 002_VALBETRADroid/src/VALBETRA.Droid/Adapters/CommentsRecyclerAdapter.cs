/*
 * Chooses each comment's layout from its content type and returns that layout resource id as the
 * view type. OnCreateViewHolder can then inflate the id directly and pick the holder from it.
 * After MvvmCross binding, the holder's own Bind fills the row.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Droid.ViewHolders.Comments;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.Adapters
{
    /// <summary>
    /// The comments of a publication: a text comment in item_comment, a photo comment in item_comment_documents
    /// (and the event comments' layouts the same way), each filled by its view holder.
    /// </summary>
    public class CommentsRecyclerAdapter : MvxRecyclerAdapter
    {
        public override int GetItemViewType(int position)
        {
            // Any content type other than PHOTO gets the text layout.
            if (GetItem(position) is CommentPOCO comment)
                return comment.Type == ContentType.PHOTO ? Resource.Layout.item_comment_documents : Resource.Layout.item_comment;

            // Items that are not CommentPOCO keep the view type the base adapter gives them. This
            // is the only path in this class by which the two other layouts named in
            // OnCreateViewHolder can arrive.
            return base.GetItemViewType(position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            // The view type is itself a layout id, so it is inflated as is. Passing false leaves
            // attaching the view to the RecyclerView.
            var itemView = itemBindingContext.BindingInflate(viewType, parent, false);

            // Each holder serves two layouts. Any other layout gets the plain holder, which the
            // Bind step below skips.
            if (viewType == Resource.Layout.item_comment_documents || viewType == Resource.Layout.viewholder_text_comment_message_with_attachment)
                return new ImageCommentViewHolder(itemView, itemBindingContext);
            if (viewType == Resource.Layout.item_comment || viewType == Resource.Layout.viewholder_test_comment)
                return new TextCommentViewHolder(itemView, itemBindingContext);

            return new MvxRecyclerViewHolder(itemView, itemBindingContext);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Base binding runs first, so Bind works on a row whose data context is already this
            // comment.
            base.OnBindViewHolder(holder, position);

            if (holder is ICommentViewHolder commentViewHolder && GetItem(position) is CommentPOCO comment)
                commentViewHolder.Bind(comment);
        }
    }
}
