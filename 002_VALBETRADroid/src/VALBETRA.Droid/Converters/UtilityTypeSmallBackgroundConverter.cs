using Android.App;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

public class UtilityTypeSmallBackgroundConverter : MvxValueConverter<UtilityType, Android.Graphics.Drawables.Drawable>
{
    protected override Android.Graphics.Drawables.Drawable Convert(UtilityType value, Type targetType, object parameter, CultureInfo culture)
    {
        return value switch
        {
            UtilityType.Maintanance => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_maintanance),
            UtilityType.Electricity => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_electricity),
            UtilityType.ColdWater => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_cold_water),
            UtilityType.HotWater => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_hot_water),
            UtilityType.Heating => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_heating),
            UtilityType.Gas => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_small_background_gas),
            _ => throw new SwitchExpressionException(value)
        };
    }
}
