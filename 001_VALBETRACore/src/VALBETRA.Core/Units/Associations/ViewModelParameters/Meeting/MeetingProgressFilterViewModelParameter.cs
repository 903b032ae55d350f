/*
 * Public fields pairing a FullMeeting with a MeetingParticipantsFilterData object from the DTO
 * namespace.
 */
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class MeetingProgressFilterViewModelParameter
    {
        public FullMeeting Meeting;
        public MeetingParticipantsFilterData FilterData;
    }
}
