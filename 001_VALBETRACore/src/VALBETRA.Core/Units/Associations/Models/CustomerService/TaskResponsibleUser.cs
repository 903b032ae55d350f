/*
 * Holds a task's responsible user read from JSON and can turn it into the parameter for a user
 * profile view model.
 */
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Users.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class TaskResponsibleUser
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "userAvatar")]
        public string AvatarLink { get; set; }
        [JsonProperty(PropertyName = "userName")]
        public UserName UserName { get; set; }

        /// <summary>
        /// Copies UserId and AvatarLink across and puts UserName.FullName into FirstName. A null
        /// UserName throws NullReferenceException here.
        /// </summary>
        public UserProfileViewModelParameter ToUserProfileViewModelParameter()
        {
            return new UserProfileViewModelParameter
            {
                Id = UserId,
                AvatarLink = AvatarLink,
                FirstName = UserName.FullName
            };
        }
    }
}
