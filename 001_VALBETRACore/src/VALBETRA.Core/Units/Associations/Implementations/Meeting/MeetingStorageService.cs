/*
 * Keeps the meeting list in memory and in settings under the key "Meetings". It reads the list
 * once at construction and writes it through on every assignment to Meetings.
 */
using System.Collections.Generic;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Implementations.Meeting
{
    public class MeetingStorageService : IMeetingStorageService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        
        private List<SimpleMeeting> _meetings;

        public MeetingStorageService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;
            _meetings = _settingsBaseService.Get<List<SimpleMeeting>>(key: "Meetings");
        }
        
        /// <summary>
        /// The getter hands out the held list itself, so changes made to it in place are not saved
        /// until the property is assigned again.
        /// </summary>
        public List<SimpleMeeting> Meetings
        {
            get => _meetings;
            set
            {
                _meetings = value;
                _settingsBaseService.Set(value, "Meetings");
            }
        }

        /// <summary>
        /// Stores null both in memory and in settings, so Meetings reads null until the next
        /// assignment.
        /// </summary>
        public void Clear()
        {
            Meetings = null;
        }
    }
}
