/*
 * Messenger message pairing a TaskCommentPOCO with an ActionTypeEnum value, so subscribers receive
 * the comment and the chosen action together; both properties are get-only and set by the
 * constructor.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class MenuActionCommentMessage : MvxMessage
    {
        public TaskCommentPOCO Message { get; }
        public ActionTypeEnum ActionType { get; }

        public MenuActionCommentMessage(object sender, TaskCommentPOCO message, ActionTypeEnum actionType) : base(sender)
        {
            Message = message;
            ActionType = actionType;
        }
    }
}
