/*
 * Extension that returns only the translated short abbreviation for a street type, without
 * appending a street name as the apartment and city helpers do. Callers always get a string, never
 * null.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.PropertyApply;

namespace VALBETRA.Core.Units.Associations.Factories.PropertyApply
{
    public static class StreetTypeStringFactory
    {
        public static string GetStringFromStreetType(this StreetType type)
        {
            return type switch
            {
                StreetType.AVENUE => Translator.GetText("AvenueShort") ?? "",
                StreetType.BOULEVARD => Translator.GetText("BoulevardShort") ?? "",
                StreetType.DESCENT => Translator.GetText("DescentShort") ?? "",
                StreetType.DRIVEWAY => Translator.GetText("DrivewayShort") ?? "",
                StreetType.LANE => Translator.GetText("LaneShort") ?? "",
                StreetType.SQUARE => Translator.GetText("SquareShort") ?? "",
                StreetType.STREET => Translator.GetText("StreetShort") ?? "",
                StreetType.HIGHWAY => Translator.GetText("HighwayShort") ?? "",
                StreetType.DISTRICT => Translator.GetText("DistrictShort") ?? "",
                StreetType.QUAY => Translator.GetText("QuayShort") ?? "",
                _ => string.Empty
            };
        }
    }
}
