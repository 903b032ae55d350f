/*
 * Flat set of user fields for a profile view model. It is filled from a UserEntity, a UserPOCO or
 * a meeting Initiator, or left empty by the parameterless constructor.
 */
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Units.Users.Models.POCO;

namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class UserProfileViewModelParameter
    {
        public string Id;
        public string FirstName;
        public string LastName;
        public string AvatarLink;
        public string PaternalName;

        public UserProfileViewModelParameter()
        {
            
        }
        
        /// <summary>
        /// Each copying constructor dereferences its argument directly, so passing null throws a
        /// NullReferenceException.
        /// </summary>
        public UserProfileViewModelParameter(UserEntity user)
        {
            Id = user.Id;
            FirstName = user.FirstName;
            LastName = user.LastName;
            AvatarLink = user.AvatarLink;
            PaternalName = user.PaternalName;
        }
        
        public UserProfileViewModelParameter(UserPOCO user)
        {
            Id = user.Id;
            FirstName = user.FirstName;
            LastName = user.LastName;
            AvatarLink = user.AvatarLink;
            PaternalName = user.PaternalName;
        }
        
        /// <summary>
        /// An Initiator stores the id and avatar under different names and nests the name parts
        /// inside UserName. If UserName is null, all three name fields stay null while Id and
        /// AvatarLink are still set.
        /// </summary>
        public UserProfileViewModelParameter(Initiator initiator)
        {
            Id = initiator.UserId;
            AvatarLink = initiator.UserAvatar;

            FirstName = initiator.UserName?.FirstName;
            LastName = initiator.UserName?.LastName;
            PaternalName = initiator.UserName?.PaternalName;
        }
    }
}
