/*
 * Shows the bound view only when the profile information visibility equals Hidden. Every other
 * value, including any added later, collapses the view with Gone.
 */
using System;
using System.Globalization;

using Android.Views;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class ProfileInformationHiddenVisibilityConverter : MvxValueConverter<ProfileInformationVisibility, ViewStates>
    {
        protected override ViewStates Convert(ProfileInformationVisibility value, Type targetType, object parameter, CultureInfo culture)
        {
            
            if (value != ProfileInformationVisibility.Hidden)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
