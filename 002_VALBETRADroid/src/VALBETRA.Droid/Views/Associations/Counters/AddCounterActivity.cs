using System;
using Android.App;
using AndroidX.AppCompat.App;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using VALBETRA.Droid.CustomControls.MonthYearPicker;

namespace VALBETRA.Droid.Views.Associations.Counters
{
    /// <summary>
    /// Form screen for adding a counter. Clicking the sealed-date and audit-date rows opens a
    /// platform DatePickerDialog, and the period row opens a year-month picker. Each choice is
    /// written back to the bound view model. Click handlers are attached after the base has
    /// inflated the layout and detached in OnDestroy.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize, Label = "AddCounterActivity", Theme = "@style/Valbetra.MainTheme")]
    public class AddCounterActivity : BaseInnerActivity<AddCounterViewModel>
    {
        /// <summary>
        /// Lowest year offered by the period picker; the highest is the current year.
        /// </summary>
        private const int STARTING_YEAR = 2000;

        private ConstraintLayout _clDateSealed;
        private ConstraintLayout _clNextCheckDate;
        private ConstraintLayout _clPeriod;

        protected override int LayoutId => Resource.Layout.activity_addcounter;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Overrides the 4dp elevation that BaseInnerActivity sets, so base.OnCreate must run
            // first.
            SupportActionBar.Elevation = 0;
            InflateViews();
            InitHandlers();
        }

        private void InflateViews()
        {
            // The views exist because base.OnCreate has already set the content view.
            _clDateSealed = FindViewById<ConstraintLayout>(Resource.Id.clDateSealed);
            _clNextCheckDate = FindViewById<ConstraintLayout>(Resource.Id.clNextCheckDate);
            _clPeriod = FindViewById<ConstraintLayout>(Resource.Id.clIndicationsPeriod);
        }

        private void InitHandlers()
        {
            _clDateSealed.Click += LastCheckDateClick;
            _clNextCheckDate.Click += NextCheckNextCheckDateClick;
            _clPeriod.Click += OpenPeriodPicker;
        }

        private void LastCheckDateClick(object sender, EventArgs e)
        {
            var date = ViewModel.DateSealed ?? DateTime.Now;
            // The dialog uses 0-based months while DateTime is 1-based, so the 15th of month 3
            // opens as month 2. An unset date opens on today.
            new DatePickerDialog(this, Resource.Style.DatePickerDialog, LastCheckSet, date.Year, date.Month - 1, date.Day).Show();
        }

        private void LastCheckSet(object sender, DatePickerDialog.DateSetEventArgs args)
        {
            ViewModel.DateSealed = args.Date;
        }

        private void NextCheckNextCheckDateClick(object sender, EventArgs e)
        {
            var date = ViewModel.DateAudit ?? DateTime.Now;
            new DatePickerDialog(this, Resource.Style.DatePickerDialog, NextCheckSet, date.Year, date.Month - 1, date.Day).Show();
        }

        private void NextCheckSet(object sender, DatePickerDialog.DateSetEventArgs args)
        {
            ViewModel.DateAudit = args.Date;
        }

        private void OpenPeriodPicker(object sender, EventArgs e)
        {
            // When the view model does not allow editing, the picker is not opened.
            if (!ViewModel.CanEditPeriod) {
                return;
            }

            var dialog = new YearMonthPickerDialog(this, OnPeriodDateSet, ViewModel.IndicationsPeriod, false);

            dialog.SetMinYear(STARTING_YEAR);
            dialog.SetMaxYear(DateTime.Now.Year);

            dialog.Show();
        }

        private void OnPeriodDateSet(int year, int month)
        {
            // The period is always the first day of the chosen month. If the choice is in the
            // current year and at or after the current month, it is clamped to the current month:
            // in month 6, choosing month 9 stores month 6, day 1.
            var date = new DateTime(year, month, 1);
            if ((year == DateTime.Now.Year) && (month >= DateTime.Now.Month)) {
                date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            }
            ViewModel.IndicationsPeriod = date;
        }

        protected override void OnDestroy()
        {
            // Handlers are removed before the base teardown runs.
            _clDateSealed.Click -= LastCheckDateClick;
            _clNextCheckDate.Click -= NextCheckNextCheckDateClick;
            _clPeriod.Click -= OpenPeriodPicker;
            base.OnDestroy();
        }
    }
}
