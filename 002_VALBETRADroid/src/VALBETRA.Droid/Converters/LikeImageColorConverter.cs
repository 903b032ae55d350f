/*
 * Returns an image path rather than a color. A LIKE rating gets the selected like icon, and every
 * other rating value gets the plain like icon.
 */
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;

namespace VALBETRA.Droid.Converters;

public class LikeImageColorConverter : MvxValueConverter<RateType, string>
{
    protected override string Convert(RateType value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == RateType.LIKE)
            return "res:publication_like_selected_icon";
        else
            return "res:publication_like_icon";
    }
}
