/*
 * MvvmCross message that carries a PublicationPOCO in a public field. It is published under its
 * own type, so subscribers can listen for it alone.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class OpenPublicationLikedUsersMessage : MvxMessage
    {
        public PublicationPOCO Publication;

        public OpenPublicationLikedUsersMessage(
            object sender,
            PublicationPOCO publication)
            : base(sender)
        {
            Publication = publication;
        }
    }
}
