/*
 * Display form of a user who commented, with a translated fallback name when the short name is
 * blank.
 */
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class CommentedUserPOCO
    {
        public CommentedUserPOCO(CommentedUser commentedUser)
        {
            Id = commentedUser.Id;
            // A null, empty or whitespace-only ShortName falls back to the localized text for
            // NotRegisteredApartmentString.
            FullName = string.IsNullOrWhiteSpace(commentedUser.ShortName)
                           ? Translator.GetText("NotRegisteredApartmentString")
                           : commentedUser.ShortName;
            PhotoUrl = commentedUser.AvatarLink;
            Line2 = commentedUser.Line2;
        }


        /// <summary>
        /// Matches on Id alone. This is an overload, not an override of object.Equals, and a null
        /// argument throws.
        /// </summary>
        public bool Equals(CommentedUser votedMember) =>
            votedMember.Id == Id;


        public string Id { get; set; }

        public string FullName { get; set; }

        public string PhotoUrl { get; set; }

        public string Line2 { get; set; }
    }
}
