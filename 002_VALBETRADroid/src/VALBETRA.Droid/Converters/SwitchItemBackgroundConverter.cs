/*
 * Highlights the one voting switch item whose VotingType, passed as the binding parameter, equals
 * the bound value.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using AndroidX.AppCompat.Content.Res;
using System;
using System.Globalization;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts item <see cref="VotingType"/> to one of three various switch backgrounds.
    /// </summary>
    public class SwitchItemBackgroundConverter : MvxValueConverter<VotingType, Drawable>
    {
        protected override Drawable Convert(VotingType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed long, because unboxing straight to long throws
            // InvalidCastException for a boxed int or enum. The long is then cast to VotingType.
            VotingType resultType = (VotingType)(long)parameter;

            if (value == resultType)
                return AppCompatResources.GetDrawable(Android.App.Application.Context, Resource.Drawable.publication_vote_button_background);
            return null;
        }
    }
}
