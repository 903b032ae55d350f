/*
 * Formats a contact value as a phone number only when the converter parameter says the contact is
 * a PHONE; for all other types the text passes through unchanged.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.Extensions;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class PhoneNumberFormatConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or mistyped parameter throws on this unboxing cast, so every binding must
            // supply the contact type.
            UserContactType userContactType = (UserContactType)parameter;

            if (userContactType != UserContactType.PHONE)
            {
                return value;
            }

            return value.GetFormattedPhoneNumber();
        }
    }
}
