/*
 * Returns translated text rather than a visibility. A count of zero gives the RateServiceString
 * text, and any other value, negatives included, gives the ReaMoreString text.
 */
using VALBETRA.Core.Resources;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class TextVotedToVisibilityConverter : MvxValueConverter<int, string>
{
    protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == 0)
            return Translator.GetText("RateServiceString");
        else
            return Translator.GetText("ReaMoreString");

    }
}
