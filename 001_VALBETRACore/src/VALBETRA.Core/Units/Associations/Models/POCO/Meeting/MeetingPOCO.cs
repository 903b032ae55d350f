/*
 * Wraps a SimpleMeeting for binding and keeps a display Date and a countdown MeetingTimerPOCO in
 * step with it. The constructor and Update both go through SetDate. Update replaces the timer only
 * when the meeting date differs from the timer's Date.
 */
using System;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Meeting
{
    public class MeetingPOCO : MvxNotifyPropertyChanged
    {
        private SimpleMeeting _meeting;
        private MeetingTimerPOCO _timer;
        private DateTime _date;

        public MeetingPOCO(SimpleMeeting meeting)
        {
            Meeting = meeting;
            Timer = new MeetingTimerPOCO(Meeting.Date, Meeting.Status);
            SetDate();
        }
        
        public SimpleMeeting Meeting
        {
            get => _meeting;
            set => SetProperty(ref _meeting, value);
        }

        public MeetingTimerPOCO Timer
        {
            get => _timer;
            set => SetProperty(ref _timer, value);
        }

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public void Update(SimpleMeeting meeting)
        {
            Meeting = meeting;
            SetDate();

            // A status change with an unchanged date keeps the old timer and its title. A timer
            // built for a past date or a status without a countdown keeps Date at
            // default(DateTime), so it is rebuilt on every update.
            if (Timer.Date != meeting.Date)
            {
                Timer = new MeetingTimerPOCO(Meeting.Date, Meeting.Status);
            }
        }

        /// <summary>
        /// An in-progress meeting shows its StartDate; every other status shows the scheduled Date.
        /// </summary>
        private void SetDate()
        {
            Date = Meeting.Status == Enums.Meeting.MeetingStatus.IN_PROGRESS 
                ? Meeting.StartDate 
                : Meeting.Date;
        }
    }
}
