/*
 * Counts down to a meeting date, once per second, for the three statuses that have a countdown
 * title. The constructor picks a translated Title from the status. Only for a future date does it
 * set Date, ShowTimer and the initial remaining Time, and start a System.Threading.Timer. Ticks
 * run on thread-pool threads and share _locker with SetupTimer, so creating, decrementing and
 * disposing the timer do not interleave.
 */
using System;
using System.Threading;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Meeting
{
    public class MeetingTimerPOCO : MvxNotifyPropertyChanged
    {
        private readonly object _locker = new();
        
        private Timer _timer;
        private bool _showTimer;
        private TimeSpan _time;
        
        public MeetingTimerPOCO(DateTime date, MeetingStatus status)
        {
            switch (status)
            {
                case MeetingStatus.INVITATION_SIGNING:
                    Title = Translator.GetText("Meeting.Timer.Status.InvitationSigning");
                    break;
                case MeetingStatus.IN_PROGRESS:
                    Title = Translator.GetText("Meeting.Timer.Status.InProgress");
                    break;
                case MeetingStatus.VOTING_LIST_SIGNING:
                    Title = Translator.GetText("Meeting.Timer.Status.VotingListSigning");
                    break;
                case MeetingStatus.FINISHED_NO_VOTING:
                case MeetingStatus.FINISHED:
                // Finished and unlisted statuses get no title and no timer, and ShowTimer stays
                // false.
                default:
                    return;
            }
            
            // A past date keeps the title but shows no countdown, and Date stays at its default.
            if (date < DateTime.Now)
            {
                return;
            }

            Date = date;
            ShowTimer = true;
            Time = date - DateTime.Now;
            
            SetupTimer();
        }
        
        public string Title { get; set; }

        public DateTime Date { get; set; }

        public bool ShowTimer
        {
            get => _showTimer;
            set => SetProperty(ref _showTimer, value);
        }

        public TimeSpan Time
        {
            get => _time;
            set => SetProperty(ref _time, value);
        }

        private void SetupTimer()
        {
            lock (_locker)
            {
                // With less than one second left there is nothing to count, so no timer is
                // created.
                if (Time.TotalSeconds < 1)
                {
                    return;
                }
                
                // A due time of 0 fires the first tick at once, then one every 1000 ms; ??=
                // prevents a second timer.
                _timer ??= new Timer(TimerMethod, null, 0, 1000);
            }
        }

        /// <summary>
        /// Each tick subtracts a fixed second instead of rereading the clock. Example: 90.4 s
        /// remaining drops to 0.4 s after 90 ticks. The next tick sees under one second, disposes
        /// the timer and sets Time to zero, while ShowTimer stays true.
        /// </summary>
        private void TimerMethod(object state)
        {
            lock (_locker)
            {
                if (Time.TotalSeconds < 1)
                {
                    _timer?.Dispose();
                    _timer = null;
                    StopTimer();
                    return;
                }

                Time = Time.Add(TimeSpan.FromSeconds(-1));
            }
        }

        private void StopTimer()
        {
            Time = TimeSpan.Zero;
        }
    }
}
