/*
 * Returns the brand placeholder image name for a transport type. CAR and MOTORCYCLE each have one,
 * and other types get an empty string. TransportPlaceholderConverter uses a separate set of
 * placeholder names, ending in 2, for the same two types.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class TransportBrandPlaceholderConverter : MvxValueConverter<TransportType, string>
    {
        protected override string Convert(TransportType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TransportType.CAR:
                    return "res:profile_transport_car_placeholder";
                case TransportType.MOTORCYCLE:
                    return "res:profile_transport_bike_placeholder";
                default:
                    return string.Empty;
            }
        }
    }
}
