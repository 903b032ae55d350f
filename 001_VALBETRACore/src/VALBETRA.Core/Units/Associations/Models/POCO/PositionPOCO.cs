/*
 * Shows a person holding a position in a list that the base range-collection logic keeps up to
 * date. Init copies the record and marks whether it is the current user, whose name is then
 * prefixed with a translated label. The stored record is later used to build the parameter for
 * opening that user's profile.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using MvvmCross;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class PositionPOCO : RangedCollectionPOCO<PositionInfo>
    {
        public override string Id { get; set; }
        
        /// <summary>
        /// Kept from Init for ToUserProfileViewModelParameter, which therefore must not be called
        /// before Init.
        /// </summary>
        private PositionInfo _positionInfo;

        public override void Init(PositionInfo positionInfo)
        {
            Id = positionInfo.UserId;
            _positionInfo = positionInfo;

            // Compared with the signed-in profile. With no profile, the right side is null.
            OwnProfile = positionInfo.UserId == Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id;

            Position = positionInfo.PositionName;
            // For the own profile with user name N, the result is the translated "YouString" text
            // followed by " (N)". For others, a null name becomes an empty string.
            FullName = OwnProfile ? Translator.GetText("YouString") + " (" + positionInfo.UserName + ")" : positionInfo.UserName ?? "";
            PhotoUrl = positionInfo.UserAvatarLink;
        }

        /// <summary>
        /// Only a change of position name counts as an update. Name and avatar changes are not
        /// detected.
        /// </summary>
        public override bool NeedUpdate(PositionInfo positionInfo)
        {
            return Position != positionInfo.PositionName;
        }

        /// <summary>
        /// Rows are matched by user id.
        /// </summary>
        public override bool Equals(PositionInfo positionInfo)
        {
            return Id == positionInfo.UserId;
        }

        private string _photoUrl;

        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        private string _position;

        public string Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        private string _fullName;

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        public bool OwnProfile { get; set; }

        public UserProfileViewModelParameter ToUserProfileViewModelParameter()
        {
            return new UserProfileViewModelParameter()
            {
                Id = _positionInfo.UserId,
                AvatarLink = _positionInfo.UserAvatarLink,
                FirstName = _positionInfo.UserName
            };
        }
    }
}
