/*
 * Extension that puts a translated short prefix for the city type and a space in front of the
 * name, as in the TownShortString text followed by the name.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;

namespace VALBETRA.Core.Units.Associations.Factories.PropertyApply
{
    public static class CityTypeFactory
    {
        public static string GetStringFromCityType(this CityType type, string name)
        {
            return type switch
            {
                CityType.CITY => $"{Translator.GetText("CityShortString")} {name}",
                CityType.TOWN => $"{Translator.GetText("TownShortString")} {name}",
                CityType.VILLAGE => $"{Translator.GetText("VillageShortString")} {name}",
                _ => name
            };
        }
    }
}
