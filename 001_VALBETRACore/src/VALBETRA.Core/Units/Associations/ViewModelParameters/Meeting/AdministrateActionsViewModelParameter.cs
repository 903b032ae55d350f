/*
 * Carries a FullMeeting together with a list of AdministrateMeetingActionType values. An empty or
 * null list is not guarded against.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting
{
    public class AdministrateActionsViewModelParameter
    {
        public FullMeeting Meeting { get; set; }
        public List<AdministrateMeetingActionType> ActionTypes { get; set; }
    }
}
