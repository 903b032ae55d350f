/*
 * Holds a settable list of SimpleMeeting, with Clear to reset the store.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Interfaces.Meeting
{
    public interface IMeetingStorageService
    {
        List<SimpleMeeting> Meetings { get; set; }

        void Clear();
    }
}
