/*
 * Maps a place type to a res:-prefixed icon name for an image binding. For associations, the
 * binding parameter may carry an AssociationsType that selects a private-sector or garage icon.
 * Without that parameter, the generic association icon is used.
 */
using Android.Runtime;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales <see cref="PlaceType"/> to draw image icon in its TextView (<see cref="Android.Widget.TextView"/>).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PlaceTypeToIconConverter : MvxValueConverter<PlaceType, string>
    {
        protected override string Convert(PlaceType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case PlaceType.APARTMENT:
                    return "res:place_type_icon_apartment";
                case PlaceType.BUILDING:
                    return "res:place_type_icon_building";
                case PlaceType.ASSOCIATION:
                    // This is test guards the cast below. A null or non-AssociationsType
                    // parameter, as when a binding passes none, returns the generic association
                    // icon instead of throwing.
                    if (!(parameter is Core.Units.Associations.Enums.AssociationsType))
                        return "res:place_type_icon_association";

                    switch ((Core.Units.Associations.Enums.AssociationsType)parameter)
                    {
                        case Core.Units.Associations.Enums.AssociationsType.CONSTRUCTION:
                        case Core.Units.Associations.Enums.AssociationsType.HOUSING_COOP:
                        case Core.Units.Associations.Enums.AssociationsType.HOUSING_OFFICE:
                            return "res:place_type_icon_association";
                        case Core.Units.Associations.Enums.AssociationsType.PRIVATE_SECTOR_COOP:
                            return "res:place_type_association_private_sector";
                        case Core.Units.Associations.Enums.AssociationsType.GARAGE_COOP:
                            return "res:place_type_association_garage_coop";
                        // Coop-like types and any unlisted type share the generic icon. Only
                        // PRIVATE_SECTOR_COOP and GARAGE_COOP change it.
                        default:
                            return "res:place_type_icon_association";

                    }
                case PlaceType.INTERNAL:
                    return "res:place_type_icon_internal";
            }

            // Only place types with no case above reach this line. The empty string leaves the
            // image with no resource name.
            return string.Empty;
        }
    }
}
