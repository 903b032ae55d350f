/*
 * Hides a view for the CONSTRUCTION, HOUSING_COOP and HOUSING_OFFICE association types and shows
 * it for all others. This is the exact inverse of ApartmentNumberToVisibilityConverter.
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
    /// represents a converter that scales construction type and outputs corresponding visibility
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class ConstructionTypeToVisibilityConverter : MvxValueConverter<AssociationsType, ViewStates>
    {
        protected override ViewStates Convert(AssociationsType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // The three types fall through to a shared Gone. PRIVATE_SECTOR_COOP, GARAGE_COOP
                // and any other value reach the default and are Visible.
                case AssociationsType.CONSTRUCTION:
                case AssociationsType.HOUSING_COOP:
                case AssociationsType.HOUSING_OFFICE:
                    return ViewStates.Gone;
                default:
                    return ViewStates.Visible;
            }
        }
    }
}
