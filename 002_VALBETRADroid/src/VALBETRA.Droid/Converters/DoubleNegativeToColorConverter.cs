/*
 * Colors a numeric value by its sign, reading the two colors from Android resources through the
 * application context.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts double to color for negative values
    /// </summary>
    public class DoubleNegativeToColorConverter : MvxValueConverter<double, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(double value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero counts as non-negative: 0.0 and 12.5 get btnLime, while -0.01 gets
            // colorShadowRed. NaN also gets colorShadowRed, because NaN >= 0 is false.
            if (value >= 0)
                return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.btnLime));
            return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.colorShadowRed));
        }
    }
}
