/*
 * Turns a subscribed user into display fields for a list row, using a translated placeholder as
 * the name when the user's short name is null, empty or whitespace.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class SubscribedUserPOCO
    {
        public SubscribedUserPOCO(SubscribedUser subscribedUser)
        {
            Id = subscribedUser.Id;
            FullName = string.IsNullOrWhiteSpace(subscribedUser.ShortName)
                ? Translator.GetText("NotRegisteredApartmentString")
                : subscribedUser.ShortName;
            PhotoUrl = subscribedUser.AvatarLink;
            Line2 = subscribedUser.Line2;
        }

        /// <summary>
        /// Matches on Id only. It is an overload taking a SubscribedUser, not an override of
        /// object.Equals.
        /// </summary>
        public bool Equals(SubscribedUser subscribedUser) => subscribedUser.Id == Id;

        public string Id { get; set; }
        public string FullName { get; set; }
        public string PhotoUrl { get; set; }
        public string Line2 { get; set; }
    }
}
