/*
 * Maps an association type to its localized display name, and returns an empty string for any type
 * not listed.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class AssociationTypeStringExtension
    {
        public static string AssociationString(this AssociationsType associationsType)
        {
            switch (associationsType)
            {
                case AssociationsType.CONSTRUCTION:
                    return Translator.GetText("ConstructionString");
                case AssociationsType.HOUSING_COOP:
                    return Translator.GetText("HousingCoopString");
                case AssociationsType.HOUSING_OFFICE:
                    return Translator.GetText("HousingOfficeString");
                case AssociationsType.PRIVATE_SECTOR_COOP:
                    return Translator.GetText("PrivateSectorCoopString");
                case AssociationsType.GARAGE_COOP:
                    // The garage cooperative is the only case here whose key ends in "Title"
                    // rather than "String", so changes to resource keys must keep this one as it
                    // is.
                    return Translator.GetText("GarageCoopTitle");
                default:
                    return string.Empty;
            }
        }
    }
}
