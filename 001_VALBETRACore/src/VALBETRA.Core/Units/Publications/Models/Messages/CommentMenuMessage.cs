/*
 * Messenger message of its own type that carries a CommentPOCO, so subscribers to
 * CommentMenuMessage receive only these. Comment is set once in the constructor.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class CommentMenuMessage : MvxMessage
    {
        public CommentPOCO Comment { get; }

        public CommentMenuMessage(
          object sender,
          CommentPOCO comment)
            : base(sender)
        {
            Comment = comment;
        }
    }
}
