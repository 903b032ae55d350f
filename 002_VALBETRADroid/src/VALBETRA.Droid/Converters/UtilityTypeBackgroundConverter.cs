/*
 * Maps a utility type to its colored background drawable, or to a neutral background when the
 * parameter marks the item inactive. Every drawable is fetched through ContextCompat with the
 * application context.
 */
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

public class UtilityTypeBackgroundConverter : MvxValueConverter<UtilityType, Android.Graphics.Drawables.Drawable>
{
    protected override Android.Graphics.Drawables.Drawable Convert(UtilityType value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only a boxed false makes the item inactive. Null, a boxed true, or a non-bool parameter
        // such as the string "no" all count as active and get the colored background.
        var isActive = parameter as bool? ?? true;
        if (!isActive)
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_neutral);

        // An unlisted utility type throws SwitchExpressionException, whereas
        // UtilityTypeToImageConverter returns an empty path. This switch runs only for active
        // items, so an inactive item of any type still gets the neutral background.
        return value switch
        {
            UtilityType.MAINTENANCE => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_maintanance),
            UtilityType.ELECTRICITY => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_electricity),
            UtilityType.COLD_WATER => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_cold_water),
            UtilityType.HOT_WATER => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_hot_water),
            UtilityType.HEATING => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_heating),
            UtilityType.GAS => ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utility_background_gas),
            _ => throw new SwitchExpressionException(value)
        };
    }
}
