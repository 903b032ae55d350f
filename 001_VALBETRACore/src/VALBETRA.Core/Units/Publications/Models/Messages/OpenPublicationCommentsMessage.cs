/*
 * MvvmCross message that carries a PublicationPOCO. Publication is a public mutable field rather
 * than a property and is assigned from the constructor argument.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class OpenPublicationCommentsMessage : MvxMessage
    {
        public PublicationPOCO Publication;

        public OpenPublicationCommentsMessage(
          object sender,
          PublicationPOCO publication)
            : base(sender)
        {
            Publication = publication;
        }
    }
}
