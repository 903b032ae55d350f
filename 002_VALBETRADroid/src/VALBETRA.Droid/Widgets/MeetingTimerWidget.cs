/*
 * Shows a TimeSpan split into days, hours, minutes and seconds, each in its own text view, under a
 * title. The constructor inflates the layout and caches the five text views. Title writes through,
 * and Time stores the span and refreshes all four numbers at once.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using System;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.MeetingTimerWidget")]
    public class MeetingTimerWidget : ConstraintLayout
    {
        #region Fields
        private TextView _tvTitle;
        private TextView _tvDaysValue;
        private TextView _tvHoursValue;
        private TextView _tvMinutesValue;
        private TextView _tvSecondsValue;

        private TimeSpan _time;
        #endregion

        #region Properties
        protected int LayoutId => Resource.Layout.widget_meeting_timer;
        #endregion

        #region Constructors
        public MeetingTimerWidget(Context context, IAttributeSet attrs)
             : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Methods
        private void Init(Context context)
        {
            var layout = Inflate(context, LayoutId, this);

            _tvTitle = layout.FindViewById<TextView>(Resource.Id.text);
            _tvDaysValue = layout.FindViewById<TextView>(Resource.Id.meeting_timer_days_value);
            _tvHoursValue = layout.FindViewById<TextView>(Resource.Id.meeting_timer_hours_value);
            _tvMinutesValue = layout.FindViewById<TextView>(Resource.Id.meeting_timer_minutes_value);
            _tvSecondsValue = layout.FindViewById<TextView>(Resource.Id.meeting_timer_seconds_value);
        }

        public string Title { set => _tvTitle.Text = value; }

        public TimeSpan Time
        {
            get => _time;
            set
            {
                _time = value;
                // Each component is zero-padded to two digits with D2; for example, 1 day 2:03:04
                // shows 01, 02, 03, 04. Days are not capped, so 123 days shows 123. Hours stay
                // within 0 to 23 because whole days go to Days, and milliseconds are dropped. A
                // negative span gives negative components, such as -05.
                _tvDaysValue.Text = value.Days.ToString("D2");
                _tvHoursValue.Text = value.Hours.ToString("D2");
                _tvMinutesValue.Text = value.Minutes.ToString("D2");
                _tvSecondsValue.Text = value.Seconds.ToString("D2");
            }
        }
        #endregion
    }
}
