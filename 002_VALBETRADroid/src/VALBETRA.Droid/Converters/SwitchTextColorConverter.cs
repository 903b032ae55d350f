/*
 * Colors the text of a voting switch item. The item whose VotingType, given as the binding
 * parameter, matches the bound value uses colorPrimary, and all others use colorDarkGray.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts <see cref="VotingType"/> to necessary color for switch item text.
    /// </summary>
    public class SwitchTextColorConverter : MvxValueConverter<VotingType, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(VotingType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter rule is the same as in SwitchItemBackgroundConverter. It has to be a
            // boxed long, which is then cast to VotingType for the comparison.
            VotingType resultType = (VotingType)(long)parameter;

            if (value == resultType)
                return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.colorPrimary));
            return Android.Graphics.Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.colorDarkGray));
        }
    }
}
