/*
 * MvvmCross messenger message that carries the MessagePOCO whose menu should be shown.
 */
using VALBETRA.Core.Units.Messenger.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class ShowMessageMenuMessage : MvxMessage
    {
        public MessagePOCO Message { get; }

        public ShowMessageMenuMessage(object sender, MessagePOCO message) : base(sender)
        {
            Message = message;
        }
    }
}
