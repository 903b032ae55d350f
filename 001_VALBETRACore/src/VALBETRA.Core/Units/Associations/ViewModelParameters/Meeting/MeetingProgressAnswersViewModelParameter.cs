/*
 * Public fields holding a list of Agenda items as answers, an Offline flag and a MeetingType. No
 * constructor sets defaults, so Answers starts null.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class MeetingProgressAnswersViewModelParameter
    {
        public List<Agenda> Answers;
        public bool Offline;
        public MeetingType Type;
    }
}
