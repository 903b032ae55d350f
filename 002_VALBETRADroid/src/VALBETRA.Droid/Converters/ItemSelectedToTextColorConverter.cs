/*
 * Picks a text color from a selection flag, reading both colors from Android resources through the
 * application context on each conversion.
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
    /// converts boolean selection value to text color.
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class ItemSelectedToTextColorConverter : MvxValueConverter<bool, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unselected item (false) gets colorDarkGray and a selected item (true) gets
            // colorGray. Color.ParseColor parses the resource string, so the resource must be a
            // color string such as #RRGGBB.
            if (value != true)
            {
                return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.colorDarkGray));
            }
            else
            {
                return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.colorGray));
            }
        }
    }
}
