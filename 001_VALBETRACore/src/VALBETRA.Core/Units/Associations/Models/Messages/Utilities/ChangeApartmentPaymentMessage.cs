/*
 * Messenger message carrying a PayApartmentPOCO, which also serves as the message sender since the
 * constructor takes no separate one.
 */
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.POCO.Utilities;

namespace VALBETRA.Core.Units.Associations.Models.Messages.Utilities
{
    public class ChangeApartmentPaymentMessage : MvxMessage
    {
        public PayApartmentPOCO Apartment { get; set; }
        
        public ChangeApartmentPaymentMessage(PayApartmentPOCO apartment) : base(apartment)
        {
            Apartment = apartment;
        }
    }
}
