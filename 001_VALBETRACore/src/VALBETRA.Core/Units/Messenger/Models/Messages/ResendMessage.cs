/*
 * MvvmCross messenger message that carries the MessageEntity to send again.
 */
using VALBETRA.Core.Units.Messenger.Entities;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class ResendMessage : MvxMessage
    {
        public MessageEntity Message { get; }

        public ResendMessage(object sender, MessageEntity message) : base(sender)
        {
            Message = message;
        }
    }
}
