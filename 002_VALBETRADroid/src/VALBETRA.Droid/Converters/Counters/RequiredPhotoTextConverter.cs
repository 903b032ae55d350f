/*
 * Ignores the bound value and returns the localized "Counters.Urgent" text with everything from
 * its first asterisk to the end colored in the alternate red.
 */
using Android.Text;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Droid.Extensions;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
    public class RequiredPhotoTextConverter : MvxValueConverter<string, SpannableString>
    {
        protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var startText = Translator.GetText("Counters.Urgent");
            var spannableStartText = new SpannableString(startText);
            // Example: for "Photo *" the colored span runs from index 6 to 7, covering only the
            // asterisk.
            spannableStartText.SetColorForText(ColorPalette.ALTERNATE_RED, startText.IndexOf("*", StringComparison.OrdinalIgnoreCase), startText.Length);

            return spannableStartText;
        }
    }
}
