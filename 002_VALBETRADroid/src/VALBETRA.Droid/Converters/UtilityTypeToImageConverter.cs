using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class UtilityTypeToImageConverter : MvxValueConverter<UtilityType, string>
{
    protected override string Convert(UtilityType value, Type targetType, object parameter, CultureInfo culture)
    {
        return value switch
        {
            UtilityType.Maintanance => "res:utility_type_maintenance",
            UtilityType.Electricity => "res:utility_type_electricity",
            UtilityType.ColdWater => "res:utility_type_cold_water",
            UtilityType.HotWater => "res:utility_type_hot_water",
            UtilityType.Heating => "res:utility_type_heating",
            UtilityType.Gas => "res:utility_type_gas",
            _ => string.Empty
        };
    }

}
