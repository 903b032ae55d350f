/*
 * Returns the icon resource name for a transport type. CAR and MOTORCYCLE have separate icons, and
 * every other type gets an empty string, matching the two types the placeholder converters handle.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class TransportIconConverter : MvxValueConverter<TransportType, string>
    {
        protected override string Convert(TransportType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TransportType.CAR:
                    return "res:profile_transport_car_icon";
                case TransportType.MOTORCYCLE:
                    return "res:profile_transport_bike_icon";
                default:
                    return string.Empty;
            }
        }
    }
}
