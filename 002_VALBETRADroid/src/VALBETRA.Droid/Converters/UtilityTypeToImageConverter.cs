/*
 * Maps each of the six utility types to the res: path of its type image, covering the same types
 * as the two background converters.
 */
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
        // An unlisted type yields an empty path instead of throwing as the background converters
        // do. A new UtilityType member therefore silently gets no image until an arm is added
        // here.
        return value switch
        {
            UtilityType.MAINTENANCE => "res:utility_type_maintenance",
            UtilityType.ELECTRICITY => "res:utility_type_electricity",
            UtilityType.COLD_WATER => "res:utility_type_cold_water",
            UtilityType.HOT_WATER => "res:utility_type_hot_water",
            UtilityType.HEATING => "res:utility_type_heating",
            UtilityType.GAS => "res:utility_type_gas",
            _ => string.Empty
        };
    }

}
