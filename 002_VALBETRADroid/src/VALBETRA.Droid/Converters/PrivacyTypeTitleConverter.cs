/*
 * Turns a privacy type into a localized section title through Translator.GetText, for use as the
 * text of a bound view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts privacy type to title
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class PrivacyTypeTitleConverter : MvxValueConverter<PrivacyType, string>
    {
        protected override string Convert(PrivacyType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The keys are passed exactly as written and differ in casing (Address versus contacts
            // and car). Any privacy type without a case returns an empty title.
            switch (value)
            {
                case PrivacyType.ADDRESS:
                    return Translator.GetText("Address");
                case PrivacyType.CONTACTS:
                    return Translator.GetText("contacts");
                case PrivacyType.CAR:
                    return Translator.GetText("car");
                default:
                    return string.Empty;
            }
        }
    }
}
