/*
 * Turns an association type into a placeholder image reference for an image binding. The reference
 * is returned as a res:-prefixed resource name string, not as a loaded drawable. Each of the five
 * listed types has its own placeholder.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.BottomBar;
using Java.Lang;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales association type and outputs corresponding placeholder
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class AssociationTypeToPlaceholderConverter : MvxValueConverter<AssociationsType, string>
    {
        protected override string Convert(AssociationsType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case AssociationsType.CONSTRUCTION:
                    return "res:placeholder_association_construction";
                case AssociationsType.HOUSING_COOP:
                    return "res:placeholder_association_housing_coop";
                case AssociationsType.HOUSING_OFFICE:
                    return "res:placeholder_association_housing_office";
                // The names here differ from the enum spelling (private_sector without coop), so
                // each string must match the drawable's file name, not the enum name.
                case AssociationsType.PRIVATE_SECTOR_COOP:
                    return "res:placeholder_association_private_sector";
                case AssociationsType.GARAGE_COOP:
                    return "res:placeholder_association_garage_coop";
            }

            // Any type outside the five cases above reaches this line. The empty string gives the
            // bound view no placeholder name to load.
            return string.Empty;
        }
    }
}
