/*
 * Picks the meeting title image reference: INITIALS_LAW_3270 shares the list cell's
 * initial-meeting image, while every other type uses meeting_title_image, not the cell converter's
 * default.
 */
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingTitleImageConverter : MvxValueConverter<MeetingType, string>
    {
        protected override string Convert(MeetingType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MeetingType.INITIALS_LAW_3270:
                    return "res:meeting_cell_title_initial_image";

                default:
                    return "res:meeting_title_image";
            }
        }
    }
}
