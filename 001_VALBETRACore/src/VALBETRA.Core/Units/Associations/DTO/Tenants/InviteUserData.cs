/*
 * Assembles the data for inviting a person to an apartment: apartment id, login, role in the
 * apartment, and last and first names, each under its own JSON key.
 */
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Tenants
{
    public class InviteUserData
    {
        [JsonProperty(PropertyName = "apartmentId")]
        public string ApartmentId;
        [JsonProperty(PropertyName = "login")]
        public string Login;
        [JsonProperty(PropertyName = "roleInApartment")]
        public RoleInApartment RoleInApartment;
        [JsonProperty(PropertyName = "lastName")]
        public string LastName;
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName;

        public InviteUserData(string apartmentId, RoleInApartment roleInApartment, string phoneNumber, string lastName, string firstName)
        {
            this.ApartmentId = apartmentId;
            this.RoleInApartment = roleInApartment;
            // The login sent is the phone number argument. The constructor's order (role before
            // phone, last name before first) differs from the field order, so positional callers
            // must follow the signature.
            this.Login = phoneNumber;
            this.LastName = lastName;
            this.FirstName = firstName;
        }
    }
}
