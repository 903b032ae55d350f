/*
 * Vote shares for, against and not voted, held as three doubles with no JSON mapping.
 */
namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class VoteResultPercentage
    {
        public double ForResultPercent { get; set; }

        public double AgainstResultPercent { get; set; }

        public double NotVotedResultPercent { get; set; }
    }
}
