/*
 * Messenger message that hands a CardPOCO to subscribers; the card comes before the sender in the
 * constructor.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class AssociationInfoMessage : MvxMessage
    {
        public CardPOCO Card { get; }

        public AssociationInfoMessage(CardPOCO card, object sender) : base(sender)
        {
            Card = card;
        }
    }
}
