/*
 * Returns a color from a bool flag: white when true and the verification background color when
 * false. Both colors are read as resource strings through the application context and parsed on
 * every call.
 */
using Android.App;
using Android.Graphics;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class VotingActiveConverter : MvxValueConverter<bool, Android.Graphics.Color>
{
    protected override Android.Graphics.Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
    {
        if(value)
            return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.white_color));
        else
            return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.verification_background_color));

    }


}
