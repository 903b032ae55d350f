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
                case PlaceType.Apartment:
                    return "res:place_type_icon_apartment";
                case PlaceType.Building:
                    return "res:place_type_icon_building";
                case PlaceType.Association:
                    if (!(parameter is Core.Units.Associations.Enums.AssociationsType))
                        return "res:place_type_icon_association";

                    switch ((Core.Units.Associations.Enums.AssociationsType)parameter)
                    {
                        case Core.Units.Associations.Enums.AssociationsType.Construction:
                        case Core.Units.Associations.Enums.AssociationsType.Association:
                        case Core.Units.Associations.Enums.AssociationsType.HousingOffice:
                            return "res:place_type_icon_association";
                        case Core.Units.Associations.Enums.AssociationsType.PrivateSector:
                            return "res:place_type_association_private_sector";
                        case Core.Units.Associations.Enums.AssociationsType.GarageCooperative:
                            return "res:place_type_association_garage_coop";
                        default:
                            return "res:place_type_icon_association";

                    }
                case PlaceType.Internal:
                    return "res:place_type_icon_internal";
            }

            return string.Empty;
        }
    }
}
