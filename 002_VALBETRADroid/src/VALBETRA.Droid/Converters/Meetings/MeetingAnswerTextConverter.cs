/*
 * Gives the localized label for a boolean vote answer. True looks up the ForValue key and false
 * the AgainstValue key through Translator.GetText, pairing with the yes and no icons of
 * MeetingAnswerIconConverter.
 */
using System;
using System.Globalization;

using Android.Runtime;

using VALBETRA.Core.Resources;

using MvvmCross.Converters;

using Extend;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingAnswerTextConverter : MvxValueConverter<bool, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return Translator.GetText("Association.Meeting.Ownership.ForValue");
            }
            else
            {
                return Translator.GetText("Association.Meeting.Ownership.AgainstValue");
            }
        }
    }
}
