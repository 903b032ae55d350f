/*
 * Extension that formats a unit label as a translated word for the apartment type, a space, then
 * the number. For example, GARAGE with "12" gives the GarageString text followed by " 12". A null
 * translation is interpolated as empty, leaving " 12".
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Factories.PropertyApply
{
    public static class ApartmentTypeFactory
    {
        public static string GetStringFromCityType(this ApartmentType type, string number)
        {
            return type switch
            {
                ApartmentType.APARTMENT => $"{Translator.GetText("ApartmentString")} {number}",
                ApartmentType.COMMERCIAL => $"{Translator.GetText("CommercialString")} {number}",
                ApartmentType.GARAGE => $"{Translator.GetText("GarageString")} {number}",
                ApartmentType.OTHER => $"{Translator.GetText("OtherApartmentString")} {number}",
                ApartmentType.PRIVATE_BUILDING => $"{Translator.GetText("PrivateBuildingString")} {number}",
                ApartmentType.STORAGE => $"{Translator.GetText("StorageString")} {number}",
                ApartmentType.PARKING_PLACE => $"{Translator.GetText("ParkingString")} {number}",
                _ => number
            };
        }
    }
}
