/*
 * A person on an apartment as read from JSON: identity, contact, role in the apartment, and two
 * separate statuses.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models
{
    /// <summary>
    /// A person linked to an apartment, with the role and the state of the application.
    /// </summary>
    public class Tenant
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "applicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }

        /// <summary>
        /// The same RoleInApartment enum that InviteUser and AddToApartment take.
        /// </summary>
        [JsonProperty(PropertyName = "roleInApartment")]
        public RoleInApartment RoleInApartment { get; set; }

        /// <summary>
        /// UserStatus is the account's registration state from the Authorization unit, while
        /// ApartmentStatus is the state of this apartment link.
        /// </summary>
        [JsonProperty(PropertyName = "userStatus")]
        public RegistrationStatus UserStatus { get; set; }

        [JsonProperty(PropertyName = "apartmentStatus")]
        public ApartmentStatus ApartmentStatus { get; set; }
    }
}
