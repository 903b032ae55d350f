/*
 * Maps a utility type to the translated resource name the screens show, looking up one translation
 * key for each known type.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Helpers
{
    /// <summary>
    /// The display name of a utility (a counter's or a debt's resource).
    /// </summary>
    public static class ResourceTypeConverter
    {
        public static string ResourceNameString(UtilityType utilityType, AssociationsType associationsType = AssociationsType.HOUSING_COOP)
        {
            // Each known type has its own key; for example UtilityType.GAS looks up
            // "GasResourceName" through Translator.
            switch (utilityType)
            {
                case UtilityType.COLD_WATER:
                    return Translator.GetText("ColdWaterResourceName");
                case UtilityType.HOT_WATER:
                    return Translator.GetText("HotWaterResourceName");
                case UtilityType.GAS:
                    return Translator.GetText("GasResourceName");
                case UtilityType.ELECTRICITY:
                    return Translator.GetText("ElectricityResourceName");
                case UtilityType.HEATING:
                    return Translator.GetText("HeatingResourceName");
                case UtilityType.MAINTENANCE:
                    return Translator.GetText("MaintenanceResourceName");
                // Any other value gives null, so a caller showing the result must allow for no
                // text.
                default:
                    return null;
            }
        }
    }
}
