/*
 * Colors a multi-line address: lines that start with a bullet get the alternate orange palette
 * color, and all other lines get the primary text color.
 */
using System;
using System.Globalization;

using Android.Text;

using VALBETRA.Core.Common.Enums;
using VALBETRA.Droid.Extensions;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class ProfileAddressConverter : MvxValueConverter<string, SpannableString>
    {
        protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            SpannableString spannable = new SpannableString(value);
            // Each line is later located in the full string by IndexOf, so a repeated line reuses
            // the position where it first appears.
            string[] strings = value.Split('\n');

            foreach (string item in strings)
            {
                if (item.StartsWith('•'))
                {
                    // The span runs from the line's start to the end of the whole text. Each later
                    // line's span therefore overlaps everything after it, so the last span
                    // covering a character decides that character's color.
                    spannable.SetColorForText(ColorPalette.ALTERNATE_ORANGE, value.IndexOf(item, StringComparison.Ordinal), value.Length);
                }
                else
                {
                    spannable.SetColorForText(ColorPalette.PRIMARY_TEXT_COLOR, value.IndexOf(item, StringComparison.Ordinal), value.Length);
                }
            }

            return spannable;
        }
    }
}
