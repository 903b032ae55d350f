/*
 * Lets the user set a period's start and end dates with Android date pickers. OnCreate adds a
 * click handler to each date field, and OnDestroy removes both before the base teardown. A tap
 * opens a picker on the current value and sends the chosen day to Date1ChangedCommand or
 * Date2ChangedCommand.
 */
using System;
using System.Windows.Input;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation, Activity(Label = "SelectPeriodAssociationsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class SelectPeriodAssociationsActivity : BaseToolbarActivity<SelectPeriodAssociationsViewModel>
    {
        private View _periodFrom;
        private View _periodTo;

        protected override int LayoutId => Resource.Layout.select_period_associations_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _periodFrom = FindViewById<View>(Resource.Id.tvPeriodFrom);
            _periodTo = FindViewById<View>(Resource.Id.tvPeriodTo);
            _periodFrom.Click += PeriodFromClick;
            _periodTo.Click += PeriodToClick;
        }

        private void PeriodFromClick(object sender, EventArgs e) => PickDate(ViewModel.PeriodFrom, ViewModel.Date1ChangedCommand);

        /// <summary>
        /// With no end date yet, the end picker opens on the start date. If both dates are null,
        /// PickDate falls back to today.
        /// </summary>
        private void PeriodToClick(object sender, EventArgs e) => PickDate(ViewModel.PeriodTo ?? ViewModel.PeriodFrom, ViewModel.Date2ChangedCommand);

        /// <summary>
        /// The picked day goes to the view model as the instant it starts, in UTC, as the view model takes its dates.
        /// </summary>
        private void PickDate(DateTime? shown, ICommand dateChangedCommand)
        {
            var date = shown ?? DateTime.Today;
            // DatePickerDialog counts months from zero, hence date.Month - 1: a shown date of 15
            // March opens the picker as month 2, day 15.
            new DatePickerDialog(this, Resource.Style.DatePickerDialog,
                (s, args) => dateChangedCommand.Execute(DateTime.SpecifyKind(args.Date, DateTimeKind.Local).ToUniversalTime()),
                date.Year, date.Month - 1, date.Day).Show();
        }

        protected override void OnDestroy()
        {
            _periodFrom.Click -= PeriodFromClick;
            _periodTo.Click -= PeriodToClick;

            base.OnDestroy();
        }
    }
}
