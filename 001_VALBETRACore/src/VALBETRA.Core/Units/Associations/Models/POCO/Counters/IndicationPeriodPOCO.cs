/*
 * Tracks a selected month for entering or browsing indications, bounded by StartDate and the first
 * day of the current month. It exposes bindable forward and back flags and a month-and-year label
 * formatted in the uk-UA culture. SetPeriod fixes the lower bound and picks the first month, and
 * later moves go through the Period setter, which recomputes the flags and the label.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Extensions;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class IndicationPeriodPOCO : MvxNotifyPropertyChanged
    {
        public void SetPeriod(DateTime initialPeriod)
        {
            StartDate = initialPeriod;

            // Once a Period has been chosen, later calls change only StartDate, and the move flags
            // keep what the last Period assignment computed.
            if (Period != new DateTime())
                return;

            // In the first ten days of a month the previous month is preselected if StartDate
            // allows it. For example, on day 5 with StartDate two months back, Period becomes the
            // previous month; on day 15 it stays at EndDate.
            if (DateTime.Now.Day <= 10 && StartDate <= EndDate.AddMonths(-1))
            {
                Period = EndDate.AddMonths(-1);
                return;
            }

            Period = EndDate;
        }

        public DateTime EndDate { get; set; } = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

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
                SetProperty(ref _period, value);
                SetControls();
                PeriodString = value.ToString("MMMM yyyy", new CultureInfo("uk-UA")).CapitalizeFirstLetter();
            }
        }

        public DateTime StartDate { get; set; }

        public string PeriodString
        {
            get => _periodString;
            set => SetProperty(ref _periodString, value);
        }

        public void MoveNextMonth()
        {
            Period = Period.AddMonths(1);
        }

        public void MovePrevMonth()
        {
            Period = Period.AddMonths(-1);
        }

        public void DateChanged(DateTime date)
        {
            Period = date;
        }
        
        private void SetControls()
        {
            // Full dates are compared here, not just years.
            CanMoveNext = Period < EndDate;
            CanMovePrev = Period > StartDate;
        }
    }
}
