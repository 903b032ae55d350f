/*
 * Gives the icon for a boolean vote answer as a res: resource name that the image binding
 * resolves: true gives the yes icon and false the no icon.
 */
using System;
using System.Globalization;

using Android.Runtime;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingAnswerIconConverter : MvxValueConverter<bool, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return "res:meeting_answer_yes_icon";
            }
            else
            {
                return "res:meeting_answer_no_icon";
            }
        }
    }
}
