/*
 * Holds the date range for a financial report, defaulting to the month up to the end of today.
 * PeriodString is kept as the formatted display text.
 */
using System;
using VALBETRA.Core.Resources;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class FinancialReportPeriodPOCO : MvxNotifyPropertyChanged
    {
        public FinancialReportPeriodPOCO()
        {
            // SpecifyKind clears the Local kind that DateTime.Today carries. The range is then one
            // calendar month back from midnight today.
            StartDate = DateTime.SpecifyKind(DateTime.Today.AddMonths(-1), DateTimeKind.Unspecified);
            // The end of today, one second before midnight, so that entries from today fall inside
            // the range.
            EndDate = DateTime.SpecifyKind(DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59), DateTimeKind.Unspecified);
        }

        private DateTime _startDate;

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                // Each setter rebuilds PeriodString from both dates. In the constructor, StartDate
                // is assigned while EndDate still holds DateTime's default value, so the text is
                // only correct once EndDate has been set.
                SetProperty(ref _startDate, value);
                PeriodString = string.Format(Translator.GetText("Finances.PeriodString"),
                    StartDate.ToString("dd.MM.yyyy"),
                    EndDate.ToString("dd.MM.yyyy"));
            }
        }
        
        private DateTime _endDate;

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                SetProperty(ref _endDate, value);
                PeriodString = string.Format(Translator.GetText("Finances.PeriodString"),
                    StartDate.ToString("dd.MM.yyyy"),
                    EndDate.ToString("dd.MM.yyyy"));
            }
        }

        private string _periodString;

        public string PeriodString
        {
            get => _periodString;
            set => SetProperty(ref _periodString, value);
        }
    }
}
