// Stand-in of Mono.Android (the Android host), written for this project: the framework's other widgets. A
// compound button (check box, switch) keeps its checked state and tells its listeners when it changes, by code or
// by a tap; a date picker keeps its date; a toast is kept in the stand-in's list of shown toasts.
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class CompoundButton : Button
    {
        private bool _checked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = attrs?.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "checked", false) ?? false;
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        /// <summary>A tap toggles the button, then runs its click handlers.</summary>
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Toggle();
            return base.PerformClick();
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>Picks a day: it keeps a date (the month counts from 0, as on Android) within its bounds.</summary>
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            var today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public DatePicker(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        /// <summary>The earliest date, in milliseconds since 1970 (UTC).</summary>
        public long MinDate { get; set; } = long.MinValue;

        /// <summary>The latest date, in milliseconds since 1970 (UTC).</summary>
        public long MaxDate { get; set; } = long.MaxValue;

        /// <summary>Sets the date, kept within MinDate and MaxDate.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            var date = new DateTime(year, month + 1, dayOfMonth);
            var millis = new DateTimeOffset(date, TimeSpan.Zero).ToUnixTimeMilliseconds();
            if (millis < MinDate) date = DateTimeOffset.FromUnixTimeMilliseconds(MinDate).UtcDateTime.Date;
            if (millis > MaxDate) date = DateTimeOffset.FromUnixTimeMilliseconds(MaxDate).UtcDateTime.Date;
            Year = date.Year;
            Month = date.Month - 1;
            DayOfMonth = date.Day;
        }
    }

    /// <summary>Picks a number between its bounds, shown as its displayed value when it has them.</summary>
    public partial class NumberPicker : LinearLayout
    {
        private int _value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        /// <summary>The number picked, kept within MinValue and MaxValue.</summary>
        public int Value
        {
            get => Math.Min(Math.Max(_value, MinValue), MaxValue);
            set => _value = value;
        }

        public string[] DisplayedValues { get; private set; }

        public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>A short message on top of the screen; the stand-in keeps the ones shown (ActivityThread.Toasts).</summary>
    public partial class Toast : Java.Lang.Object
    {
        private Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show() => ActivityThread.ShowToast(Text);
    }
}

namespace Android.App
{
    /// <summary>
    /// A dialog with a date picker and two buttons: OK (button1) tells the
    /// callback the picked date, Cancel (button2) closes it.
    /// </summary>
    public partial class DatePickerDialog : Dialog
    {
        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context, themeResId)
        {
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            var ok = new Android.Widget.Button(context) { Id = Android.Resource.Id.Button1, Text = "OK" };
            ok.Click += (sender, e) =>
            {
                callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
                Dismiss();
            };
            var cancel = new Android.Widget.Button(context) { Id = Android.Resource.Id.Button2, Text = "Cancel" };
            cancel.Click += (sender, e) => Cancel();
            var content = new Android.Widget.LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
            content.AddView(DatePicker);
            content.AddView(cancel);
            content.AddView(ok);
            SetContentView(content);
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public partial class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }

            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}
