/*
 * Identifies which voters to list: a publication, a variant ID, a vote value and a variant value
 * string.
 */
using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.Models.ViewModelParameters
{
    public class VotedMembersParameter
    {
        public string PublicationId { get; set; }
        public string VariantId { get; set; }
        public VoteValue VoteValue { get; set; }
        public string VariantValue { get; set; }
    }
}
