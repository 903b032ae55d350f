/*
 * Returns one of two color resources for the agenda number text, read through
 * ColorExtensions.GetColorFromResources. True maps to one fixed resource id and false to the
 * other.
 */
using System;
using System.Globalization;

using Android.Graphics;

using VALBETRA.Droid.Extensions;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingAgendaNumberTextColorConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return ColorExtensions.GetColorFromResources(2131034802);
            }

            return ColorExtensions.GetColorFromResources(2131034821);
        }
    }
}
