/*
 * Turns a VotedMember into list-row fields, matched by Id in Equals.
 */
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class VotedMemberPOCO
    {
        public VotedMemberPOCO(VotedMember votedMember)
        {
            Id = votedMember.Id;
            // A blank or whitespace-only ShortName is shown as the translated "not registered"
            // text.
            FullName = string.IsNullOrWhiteSpace(votedMember.ShortName) ? Translator.GetText("NotRegisteredApartmentString") : votedMember.ShortName;
            PhotoUrl = votedMember.AvatarLink;
            Line2 = votedMember.Line2;
        }

        public bool Equals(VotedMember votedMember)
        {
            return votedMember.Id == Id;
        }

        public string Id { get; set; }
        public string FullName { get; set; }
        public string PhotoUrl { get; set; }
        public string Line2 { get; set; }
    }
}
