/*
 * Lets the user pick a report period with two date pickers and returns it as a PeriodParameter on
 * Save. Each picker reports to Date1Changed or Date2Changed, which store the pick as a local date
 * with an unspecified kind. SetDate orders the two picks into PeriodFrom and PeriodTo and moves
 * the end to the last second of its day. SetPeriod then rebuilds the display string from
 * PeriodFrom and PeriodTo.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;
using System.Windows.Input;
using System;
using VALBETRA.Core.Helpers;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    public class SelectPeriodAssociationsViewModel : BaseViewModel
    {
        #region Backing Variable

        private DateTime? _periodFrom, _periodTo;
        private string _periodString;
        /// <summary>
        /// Raw picks in the order the pickers report them, so either one may be the earlier date.
        /// They start unset, so the period given to Prepare is replaced as soon as a picker
        /// changes.
        /// </summary>
        private DateTime? _date1, _date2;

        #endregion Backing Variable

        #region Title

        public override string Title => GetText("Finances.SelectReportPeriodTitle");

        #endregion Title

        #region Constructor

        public SelectPeriodAssociationsViewModel()
        {
            SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);
            Date1ChangedCommand = ServerCommandWrapperService.GetParallelCommand<DateTime?>(Date1Changed);
            Date2ChangedCommand = ServerCommandWrapperService.GetParallelCommand<DateTime?>(Date2Changed);
        }

        #endregion Constructor

        #region Properties


        public DateTime? PeriodFrom
        {
            get { return _periodFrom; }
            set { SetProperty(ref _periodFrom, value); }
        }

        public DateTime? PeriodTo
        {
            get { return _periodTo; }
            set { SetProperty(ref _periodTo, value); }
        }

        public string PeriodString
        {
            get { return _periodString; }
            set { SetProperty(ref _periodString, value); }
        }

        #endregion Properties

        #region Commands

        public ICommand SaveCommand { get; }
        public ICommand Date1ChangedCommand { get; }
        public ICommand Date2ChangedCommand { get; }

        #endregion Commands

        #region Helpers

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var p = parameter.Deserialize<PeriodParameter>();
            PeriodFrom = p.StartDate;
            PeriodTo = p.EndDate;
            SetPeriod();
        }

        private void SetPeriod()
        {
            if (!PeriodFrom.HasValue)
                PeriodString = "...";
            // A missing end date is shown as "..." in the formatted period.
            PeriodString = string.Format(GetText("Finances.PeriodShortString"), PeriodFrom.GetMonthsFullDate(), PeriodTo.GetMonthsFullDate() ?? "...");
        }

        private async Task Save()
        {
            // Both ends are required, and the error alert leaves the screen open.
            if (!PeriodFrom.HasValue || !PeriodTo.HasValue)
            {
                await AsyncAlertFromResources("Association.Finances.SelectPeriod.Error");
                return;
            }
            await NavigationService.Close(this, new ViewModelResult
                (new PeriodParameter
                {
                    StartDate = PeriodFrom.GetValueOrDefault(),
                    EndDate = PeriodTo.GetValueOrDefault()
                }));
        }

        private void Date1Changed(DateTime? date)
        {
            // The pick is converted to local time and then marked Unspecified, so the stored date
            // carries no time-zone kind.
            if (date.HasValue)
                _date1 = DateTime.SpecifyKind(date.Value.ToLocalTime(), DateTimeKind.Unspecified);
            else
                _date1 = null;

            SetDate();
        }

        private void Date2Changed(DateTime? date)
        {
            if (date.HasValue)
                _date2 = DateTime.SpecifyKind(date.Value.ToLocalTime(), DateTimeKind.Unspecified);
            else
                _date2 = null;

            SetDate();
        }

        private void SetDate()
        {
            // A single pick becomes PeriodFrom and leaves PeriodTo null, whichever picker it came
            // from.
            if (!_date1.HasValue && !_date2.HasValue)
            {
                PeriodFrom = null;
                PeriodTo = null;
            }
            else if (!_date2.HasValue)
            {
                PeriodFrom = _date1;
                PeriodTo = null;
            }
            else if (!_date1.HasValue)
            {
                PeriodFrom = _date2;
                PeriodTo = null;
            }
            else
            {
                // With two picks the earlier one is the start and the later one is moved to
                // 23:59:59. For picks at midnight on day 10 and day 3, PeriodFrom is day 3 at
                // 00:00 and PeriodTo is day 10 at 23:59:59. Equal picks take the else branch and
                // give one whole day.
                if (_date2.Value > _date1.Value)
                {
                    PeriodFrom = _date1.Value;
                    PeriodTo = _date2.Value.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                else
                {
                    PeriodFrom = _date2.Value;
                    PeriodTo = _date1.Value.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            SetPeriod();
        }

        #endregion Helpers
    }
}
