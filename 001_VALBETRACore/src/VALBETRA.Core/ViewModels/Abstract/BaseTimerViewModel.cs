/*
 * Runs a once-per-second countdown that rewrites TimerString from a text template and keeps
 * IsSending true until the count reaches zero. SetupTimer starts or restarts the count, and the
 * timer callback, which runs on a thread-pool thread, shares _locker with it so the remaining time
 * and the timer are not changed by both at once.
 */
using System;
using System.Threading;

namespace VALBETRA.Core.ViewModels.Abstract
{
    public class BaseTimerViewModel : ErrorViewModel
    {
        private Timer _timer;
        private TimeSpan _time;

        private string _timerString;
        public string TimerString
        {
            get { return _timerString; }
            set { SetProperty(ref _timerString, value); }
        }

        private bool _isSending;
        public bool IsSending
        {
            get { return _isSending; }
            set { SetProperty(ref _isSending, value); }
        }

        /// <summary>
        /// Length of the countdown in seconds; a value below 1 starts no timer.
        /// </summary>
        protected int TimerSeconds { get; set; } = 60;
        private readonly object _locker = new object();

        protected virtual string TimerTextTemplate { get; set; } = GetText("ResendSmsTimerString");

        protected void SetupTimer()
        {
            lock (_locker) 
            {
                IsSending = true;
                _time = TimeSpan.FromSeconds(TimerSeconds);
                if(_time.TotalSeconds < 1)
                {
                    return;
                }

                // A running timer is reused, so calling SetupTimer again only resets the remaining
                // time.
                if (_timer == null)
                {
                    // Due time 0 fires the first tick at once, so with TimerSeconds 30 the text
                    // shows 30, is replaced by 29 straight away, then counts down each second.
                    _timer = new Timer(TimerMethod, null, 0, 1000);
                }
                TimerString = string.Format(TimerTextTemplate, $"{_time.Seconds:D2}");
            }
        }

        private void TimerMethod(object state)
        {
            lock (_locker)
            {
                // When the count is used up, the timer is disposed and nulled so the next
                // SetupTimer creates a fresh one.
                if (_time.TotalSeconds < 1)
                {
                    IsSending = false;
                    _timer?.Dispose();
                    _timer = null;
                    StopTimer();
                    return;
                }
                _time = _time.Add(TimeSpan.FromSeconds(-1));
                TimerString = string.Format(TimerTextTemplate, $"{_time.Seconds:D2}");
            }
        }

        private void StopTimer()
        {
            _time = TimeSpan.Zero;
            TimerString = string.Empty;
        }
    }
}
