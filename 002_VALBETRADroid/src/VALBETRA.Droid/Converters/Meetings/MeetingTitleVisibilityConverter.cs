/*
 * Shows or hides a view by meeting status, with a boolean converter parameter choosing which way
 * the rule runs.
 */
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingTitleVisibilityConverter : MvxValueConverter<MeetingStatus, ViewStates>
    {
        protected override ViewStates Convert(MeetingStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // With true the view is visible until the meeting is FINISHED, and with false it is
            // visible only once it is FINISHED, so two views bound with opposite parameters swap.
            if ((bool)parameter)
            {
                if (value == MeetingStatus.FINISHED)
                    return ViewStates.Gone;

                return ViewStates.Visible;
            }

            if (value == MeetingStatus.FINISHED)
                return ViewStates.Visible;

            return ViewStates.Gone;
        }
    }
}
