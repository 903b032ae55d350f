/*
 * Copies a PublicationViewedUser's id, full name, avatar and second line into plain properties for
 * a user list. Equals compares Id with a PublicationLikedUser.
 */
namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class PublicationViewedUserPOCO
    {
        public PublicationViewedUserPOCO(PublicationViewedUser user)
        {
            Id = user.Id;
            FullName = user.UserName.FullName;
            PhotoUrl = user.UserAvatar;
            Line2 = user.UserLine;
        }

        public bool Equals(PublicationLikedUser user)
        {
            return user.Id == Id;
        }

        public string Id { get; set; }
        public string FullName { get; set; }
        public string PhotoUrl { get; set; }
        public string Line2 { get; set; }
    }
}
