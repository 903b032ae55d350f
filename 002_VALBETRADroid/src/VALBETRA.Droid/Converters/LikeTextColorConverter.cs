/*
 * Colors text from a rating. LIKE gets light blue and any other rating gets the main text color,
 * matching the icon choice in LikeImageColorConverter.
 */
using Android.App;
using Android.Graphics;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Color = Android.Graphics.Color;
using Math = System.Math;

namespace VALBETRA.Droid.Converters;

public class LikeTextColorConverter : MvxValueConverter<RateType, Android.Graphics.Color>
{
    protected override Android.Graphics.Color Convert(RateType value, Type targetType, object parameter, CultureInfo culture)
    {
        // Each call reads the color resource's string form through the application context and
        // parses it with Color.ParseColor. No color is cached between calls.
        if (value == RateType.LIKE)
            return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.light_blue_color));
        else
            return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.main_text_color));

    }

}
