/*
 * MvvmCross message that holds a PublicationPOCO in a public field. Unlike the other
 * open-publication messages, its class name has no Message suffix.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class OpenPublicationFromVariantClick : MvxMessage
    {
        public PublicationPOCO Publication;
        public OpenPublicationFromVariantClick(object sender, PublicationPOCO publication)
          : base(sender)
        {
            Publication = publication;
        }
    }
}
