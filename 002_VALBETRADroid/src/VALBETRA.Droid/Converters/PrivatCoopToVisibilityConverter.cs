/*
 * Hides a view for garage coops and shows it for every other association type.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales association type and outputs corresponding visibility
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class PrivatCoopToVisibilityConverter : MvxValueConverter<AssociationsType, ViewStates>
    {
        protected override ViewStates Convert(AssociationsType value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only GARAGE_COOP returns Gone. PRIVATE_SECTOR_COOP and every other type, including
            // unlisted values, stay Visible.
            if (value == AssociationsType.GARAGE_COOP)
                return ViewStates.Gone;

            return ViewStates.Visible;
        }
    }
}
