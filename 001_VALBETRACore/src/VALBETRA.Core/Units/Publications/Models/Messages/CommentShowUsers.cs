/*
 * MvvmCross message that carries a CommentPOCO. As a distinct MvxMessage type, subscribers can
 * register for it separately from the other comment messages.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class CommentShowUsers : MvxMessage
    {
        public CommentPOCO Comment { get; }

        public CommentShowUsers(
          object sender,
          CommentPOCO comment)
            : base(sender)
        {
            Comment = comment;
        }
    }
}
