/*
 * Maps a contact type to its rounded icon resource name. PHONE and EMAIL each have their own icon,
 * and any other contact type returns an empty string.
 */
using System;
using System.Globalization;

using Android.Content;
using Android.Runtime;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    /// <summary>
    /// Preserve with AllMembers asks the linker to keep this converter's members.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ContactTypeToImageConverter : MvxValueConverter<UserContactType, string>
    {
        protected override string Convert(UserContactType value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == UserContactType.PHONE)
            {
                return "res:general_phone_rounded_icon";
            }
            
            if (value == UserContactType.EMAIL)
            {
                return "res:general_email_rounded_icon";
            }

            return string.Empty;
        }
    }
}
