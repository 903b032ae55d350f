/*
 * MvvmCross messenger message that carries the MessageEntity whose sending should be cancelled.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class CancelSendingMessage : MvxMessage
    {
        public MessageEntity Message { get; }

        public CancelSendingMessage(object sender, MessageEntity message) : base(sender)
        {
            Message = message;
        }
    }
}
