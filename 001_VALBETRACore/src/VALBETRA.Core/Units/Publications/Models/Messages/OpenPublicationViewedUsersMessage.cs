/*
 * MvvmCross message that carries a PublicationPOCO in a public mutable field. Subscribers tell it
 * apart from the other publication messages by its type alone.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class OpenPublicationViewedUsersMessage : MvxMessage
    {
        public PublicationPOCO Publication;

        public OpenPublicationViewedUsersMessage(
            object sender,
            PublicationPOCO publication)
            : base(sender)
        {
            Publication = publication;
        }
    }
}
