/*
 * MvvmCross messenger message that carries a message together with the menu action chosen for it.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class MenuActionMessage : MvxMessage
    {
        public MessagePOCO Message { get; }

        /// <summary>
        /// Tells subscribers which ActionTypeEnum value was picked, so one message type can serve
        /// every menu entry.
        /// </summary>
        public ActionTypeEnum ActionType { get; }

        public MenuActionMessage(object sender, MessagePOCO message, ActionTypeEnum actionType) : base(sender)
        {
            Message = message;
            ActionType = actionType;
        }
    }
}
