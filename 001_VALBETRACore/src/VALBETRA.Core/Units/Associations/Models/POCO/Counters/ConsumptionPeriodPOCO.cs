/*
 * Tracks a selected year for browsing consumption, with bindable flags that say whether stepping
 * forward or back is allowed and a four-digit year label. Every change goes through the Period
 * setter, which recomputes the flags from StartDate and EndDate and rewrites the label. Both
 * bounds should therefore be set before Period is first assigned.
 */
using System;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class ConsumptionPeriodPOCO : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to 1 January of the current year, and only its Year is ever read.
        /// </summary>
        public DateTime EndDate { get; set; } = new DateTime(DateTime.Today.Year, 1, 1);

        private bool _canMoveNext;
        private bool _canMovePrev;
        private DateTime _period;
        private string _periodString;

        public bool CanMoveNext
        {
            get => _canMoveNext;
            set => SetProperty(ref _canMoveNext, value);
        }

        public bool CanMovePrev
        {
            get => _canMovePrev;
            set => SetProperty(ref _canMovePrev, value);
        }

        public DateTime Period
        {
            get => _period;
            set
            {
                // The flags and the label are refreshed even when SetProperty finds the value
                // unchanged.
                SetProperty(ref _period, value);
                SetControls();
                PeriodString = value.ToString("yyyy");
            }
        }

        public DateTime StartDate { get; set; }

        public string PeriodString
        {
            get => _periodString;
            set => SetProperty(ref _periodString, value);
        }

        public void MoveNextYear()
        {
            Period = Period.AddYears(1);
        }

        public void MovePrevYear()
        {
            Period = Period.AddYears(-1);
        }

        public void DateChanged(DateTime date)
        {
            Period = date;
        }

        private void SetControls()
        {
            // Only years are compared, so any Period inside EndDate's year disables moving next.
            CanMoveNext = Period.Year < EndDate.Year;
            CanMovePrev = Period.Year > StartDate.Year;
        }
    }
}
