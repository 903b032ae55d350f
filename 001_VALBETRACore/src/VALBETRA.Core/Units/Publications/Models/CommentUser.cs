/*
 * Holds a comment's author as mapped from JSON and turns it into the parameter used to open that
 * user's profile.
 */
using VALBETRA.Core.Common.Models.ViewModelParameters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class CommentUser
    {
        [JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }

        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// Builds a new parameter on each call. ShortName goes into FirstName, and Line2 is not
        /// carried over.
        /// </summary>
        public UserProfileViewModelParameter ToUserProfileViewModelParameter()
        {
            return new UserProfileViewModelParameter
            {
                FirstName = ShortName,
                AvatarLink = AvatarLink,
                Id = Id
            };
        }
    }
}
