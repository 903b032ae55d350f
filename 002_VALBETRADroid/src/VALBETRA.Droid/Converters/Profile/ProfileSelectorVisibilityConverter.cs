/*
 * Shows a view only for the selector view type whose integer value matches the converter
 * parameter, and collapses it with Gone otherwise.
 */
using System;
using System.Globalization;

using Android.Views;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class ProfileSelectorVisibilityConverter : MvxValueConverter<ProfileSelectorViewType, ViewStates>
    {
        protected override ViewStates Convert(ProfileSelectorViewType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed long. For example, parameter 1 shows the view only
            // when the value casts to 1.
            int visibilityType = (int)(long)parameter;
            if (visibilityType != (int)value)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
