/*
 * Holds the start date, the mode, and a year range that is just the date's year until SetMinYear
 * or SetMaxYear changes it. Show reads these once, so the setters must come before it. Show builds
 * a month picker with localized names and a year picker clamped to the range, and places them side
 * by side in an alert dialog. On OK it passes the pickers' values to the callback; Cancel does
 * nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Resources;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace VALBETRA.Droid.CustomControls.MonthYearPicker
{
    /// <summary>
    /// A dialog that picks a month and a year (or a year only) between the years it is given,
    /// and hands the choice (year, month from 1) to its caller.
    /// </summary>
    public class YearMonthPickerDialog
    {
        private readonly Context _context;
        private readonly Action<int, int> _onDateSet;
        private readonly DateTime _date;
        private readonly bool _yearOnly;
        private int _minYear;
        private int _maxYear;

        public YearMonthPickerDialog(Context context, Action<int, int> onDateSet, DateTime date, bool yearOnly)
        {
            _context = context;
            _onDateSet = onDateSet;
            _date = date;
            _yearOnly = yearOnly;
            // Both bounds default to the date's year, so without the setters the year picker
            // offers that single year.
            _minYear = date.Year;
            _maxYear = date.Year;
        }

        /// <summary>
        /// Not checked against the other bound; Show copes with a maximum below the minimum.
        /// </summary>
        public void SetMinYear(int minYear)
        {
            _minYear = minYear;
        }

        public void SetMaxYear(int maxYear)
        {
            _maxYear = maxYear;
        }

        public void Show()
        {
            // Values run 1 to 12, the month number the callback receives. In year-only mode the
            // picker is hidden but still returns the date's month.
            var monthPicker = new NumberPicker(_context)
            {
                MinValue = 1,
                MaxValue = 12,
                Value = _date.Month,
                Visibility = _yearOnly ? ViewStates.Gone : ViewStates.Visible
            };
            // Shows the current culture's month names in place of 1 to 12. GetMonthName takes
            // 1-based months, matching the picker's values.
            monthPicker.SetDisplayedValues(Enumerable.Range(1, 12)
                .Select(month => CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month))
                .ToArray());

            // The maximum never falls below the minimum, and the start value is clamped into that
            // range. For example, min 2020, max 2015 and date 2024 give the single year 2020; min
            // 2010, max 2030 and date 2005 start at 2010.
            var yearPicker = new NumberPicker(_context)
            {
                MinValue = _minYear,
                MaxValue = Math.Max(_minYear, _maxYear),
                Value = Math.Min(Math.Max(_date.Year, _minYear), Math.Max(_minYear, _maxYear))
            };

            var pickers = new LinearLayout(_context) { Orientation = Orientation.Horizontal };
            pickers.AddView(monthPicker);
            pickers.AddView(yearPicker);

            // The pickers are read when OK is clicked, so the callback gets what is shown at that
            // moment, year first.
            new AlertDialog.Builder(_context)
                .SetView(pickers)
                .SetPositiveButton(Translator.GetText("OkString"), (sender, e) => _onDateSet?.Invoke(yearPicker.Value, monthPicker.Value))
                .SetNegativeButton(Translator.GetText("CancelString"), (sender, e) => { })
                .Show();
        }
    }
}
