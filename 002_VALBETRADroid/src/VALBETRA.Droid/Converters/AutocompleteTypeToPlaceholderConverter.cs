/*
 * Maps an autocomplete kind to the res: image path used as its placeholder icon. City and
 * TaskApartment share one generic icon, TransportModel picks a car or bike icon from the binding
 * parameter, and any other kind yields an empty string.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class AutocompleteTypeToPlaceholderConverter : MvxValueConverter<AutocompleteType, string>
{
    protected override string Convert(AutocompleteType value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case AutocompleteType.City:
            case AutocompleteType.TaskApartment:
                return "res:shared_autocomplete_placeholder_icon";
            case AutocompleteType.TransportModel:
                // The parameter is unboxed only in this branch, so TransportModel bindings must
                // pass a boxed TransportType. A null parameter throws here. Any value other than
                // CAR falls to the bike icon.
                var modelType = (TransportType)parameter;
                return modelType == TransportType.CAR ? "res:profile_transport_car_icon" : "res:profile_transport_bike_icon";
            default:
                return string.Empty;
        }
    }

}
