/*
 * Notification payload that extends LocalNotificationData with a UserApartment record and a user's
 * id, full name and avatar id. Newtonsoft maps each field from the camelCase JSON key on its
 * attribute.
 */
using VALBETRA.Core.Handlers.Models;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.SocketModels
{
    public class ApartmentInviteData : LocalNotificationData
    {
        /// <summary>
        /// The JSON key here is "application", not the field name, so renaming the field does not
        /// change the wire format.
        /// </summary>
        [JsonProperty("application")]
        public UserApartment UserApartment;
        
        [JsonProperty("userId")]
        public string UserId;
        
        [JsonProperty("userFullName")]
        public string UserFullName;
        
        [JsonProperty("userAvatarId")]
        public string UserAvatarId;
    }
}
