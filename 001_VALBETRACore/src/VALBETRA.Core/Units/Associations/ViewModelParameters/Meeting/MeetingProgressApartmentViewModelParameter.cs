/*
 * Pairs a FullMeeting with one MeetingParticipant, both as settable properties.
 */
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class MeetingProgressApartmentViewModelParameter
    {
        public FullMeeting Meeting { get; set; }
        public MeetingParticipant Participant { get; set; }
    }
}
