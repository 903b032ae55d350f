/*
 * MvvmCross messenger message that carries a CommentPOCO from a sender. Comment is get-only, so it
 * stays the instance given at construction.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class CommentLikeMessage : MvxMessage
    {
        public CommentPOCO Comment { get; }

        public CommentLikeMessage(
          object sender, 
          CommentPOCO comment)
            : base(sender)
        {
            Comment = comment;
        }
    }
}
