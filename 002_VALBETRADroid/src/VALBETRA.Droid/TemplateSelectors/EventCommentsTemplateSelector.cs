/*
 * Maps each comment's content type to a row layout. Text comments get the plain comment layout and
 * photo comments get the layout with an attachment.
 */
using System;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class EventCommentsTemplateSelector: MvxTemplateSelector<CommentPOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(CommentPOCO comment)
        {
            // Any other type, including FILE, throws ArgumentException; there is no fallback
            // layout.
            return comment.Type switch
            {
                ContentType.TEXT => Resource.Layout.viewholder_test_comment,
                ContentType.PHOTO => Resource.Layout.viewholder_text_comment_message_with_attachment,
                _ => throw new ArgumentException("Unknown message type to inflate layout")
            };
        }
    }
}
