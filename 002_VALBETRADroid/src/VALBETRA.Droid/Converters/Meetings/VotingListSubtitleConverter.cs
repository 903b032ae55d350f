/*
 * Picks the localized voting list subtitle through Translator by fixed keys: the your-answers text
 * when the flag is true, and the set-answers text when it is false.
 */
using Android.Runtime;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class VotingListSubtitleConverter : MvxValueConverter<bool, string>
    {
        [Preserve(AllMembers = true)]
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
                return Translator.GetText("Meeting.VotingList.YourAnswersSubtitle");

            return Translator.GetText("Meeting.VotingList.SetAnswersSubtitle");
        }
    }
}
