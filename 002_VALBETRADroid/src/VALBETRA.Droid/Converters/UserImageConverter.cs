/*
 * Maps a user contact type to the res:-prefixed icon name shown for that contact.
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
    /// represents a converter that scales contact type and outputs corresponding image
    /// </summary>
    [Preserve(AllMembers = true)]
    public class UserImageConverter : MvxValueConverter<UserContactType, string>
    {
        protected override string Convert(UserContactType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Only EMAIL and PHONE have icons.
                case UserContactType.EMAIL:
                    return "res:general_email_icon";
                case UserContactType.PHONE:
                    return "res:general_phone_icon";
                default:
                    // Any other contact type returns an empty string, leaving the bound image
                    // without a resource name.
                    return string.Empty;
            }
        }
    }
}
