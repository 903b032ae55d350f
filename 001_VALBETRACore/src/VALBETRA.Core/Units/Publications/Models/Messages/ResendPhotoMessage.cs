/*
 * MvvmCross message that carries a PublicationPhotoPOCO. It has the same shape as
 * DeletePhotoMessage, so only the message type tells subscribers which one to handle.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class ResendPhotoMessage : MvxMessage
    {
        public PublicationPhotoPOCO Photo { get; set; }

        public ResendPhotoMessage(
          object sender,
          PublicationPhotoPOCO photo)
            : base(sender)
        {
            Photo = photo;
        }
    }
}
