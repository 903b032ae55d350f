/*
 * MvvmCross messenger message that carries a PhotoPayload to show at full size.
 */
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class ShowFullPhotoMessage : MvxMessage
    {
        public PhotoPayload Payload { get; }

        public ShowFullPhotoMessage(object sender, PhotoPayload payload) : base(sender)
        {
            Payload = payload;
        }
    }
}
