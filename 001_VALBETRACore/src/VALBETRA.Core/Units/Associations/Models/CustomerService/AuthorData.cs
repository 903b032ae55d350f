/*
 * Carries the author of a customer service entry as read from JSON and converts it into the
 * profile parameter object used by views.
 */
using VALBETRA.Core.Common.Models.ViewModelParameters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class AuthorData
    {
        [JsonProperty(PropertyName = "id")]
        public string AuthorId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string AuthorFullName { get; set; }

        [JsonProperty(PropertyName = "line2")]
        public string AuthorLine2 { get; set; }

        [JsonProperty(PropertyName = "avatarLink")]
        public string AuthorFullPhotoUrl { get; set; }

        /// <summary>
        /// Only the id, avatar link and full name are carried over, and the full name goes into
        /// FirstName whole; AuthorLine2 is not used in the conversion.
        /// </summary>
        public UserProfileViewModelParameter ToUserProfileViewModelParameter()
        {
            return new UserProfileViewModelParameter
            {
                Id = AuthorId,
                AvatarLink = AuthorFullPhotoUrl,
                FirstName = AuthorFullName
            };
        }
    }
}
