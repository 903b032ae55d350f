/*
 * Chooses the drawable behind an agenda item number from two flags: the bound bool and a bool
 * passed as the converter parameter.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Graphics.Drawables;

using AndroidX.Core.Content;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingAgendaNumberBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or non-bool parameter fails the pattern test and counts as not selected,
            // without throwing.
            bool selected = parameter is bool selectedState && selectedState;

            // When the bound value is false, the parameter is ignored and the first drawable is
            // always used.
            if (!value)
            {
                return ContextCompat.GetDrawable(Application.Context, 2131165694);
            }

            return ContextCompat.GetDrawable(Application.Context, selected ? 2131165696 : 2131165695);
        }
    }
}
