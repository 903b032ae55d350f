/*
 * MvvmCross message that carries the PublicationPhotoPOCO passed to its constructor. Photo keeps a
 * public setter, so a handler can swap it after publishing.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class DeletePhotoMessage : MvxMessage
    {
        public PublicationPhotoPOCO Photo { get; set; }

        public DeletePhotoMessage(
          object sender,
          PublicationPhotoPOCO photo)
            : base(sender)
        {
            Photo = photo;
        }
    }
}
