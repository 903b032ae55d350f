/*
 * Turns a Gender value into localized display text by looking up a translation key through
 * Translator.GetText.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales gender and outputs corresponding text
    /// </summary>
    [Preserve(AllMembers = true)]
    public class GenderConverter : MvxValueConverter<Gender, string>
    {
        protected override string Convert(Gender value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Only FEMALE and MALE have keys. Any other Gender value returns an empty string,
                // so the bound text view shows nothing rather than an enum name.
                case Gender.FEMALE:
                    return Translator.GetText("FemaleGenderString");
                case Gender.MALE:
                    return Translator.GetText("MaleGenderString");
                default:
                    return string.Empty;
            }
        }
    }
}
