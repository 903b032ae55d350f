using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Droid.ViewHolders.Comments
{
    /// <summary>
    /// A comment row that the comments' adapter fills with its comment.
    /// </summary>
    public interface ICommentViewHolder
    {
        void Bind(CommentPOCO comment);
    }
}
