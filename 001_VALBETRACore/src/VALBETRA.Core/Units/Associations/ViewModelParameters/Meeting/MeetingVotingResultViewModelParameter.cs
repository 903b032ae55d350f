/*
 * Names a meeting by its string id and carries a MeetingVotesCalculation value with it.
 */
using VALBETRA.Core.Units.Associations.Enums.Meeting;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class MeetingVotingResultViewModelParameter
    {
        public string MeetingId { get; set; }
        public MeetingVotesCalculation VotesCalculation { get; set; }
    }
}
