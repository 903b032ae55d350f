/*
 * Picks the image source for an authorization flag binding: when IsEmpty reports the string as
 * empty, the fixed uk_flag resource is returned, and any other value goes through the GetImagesUri
 * extension.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Common.Extensions;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Authorization
{
    public class AuthorizationFlagImageConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsEmpty())
            {
                return "res:uk_flag";
            }

            return value.GetImagesUri();
        }
    }
}
