/*
 * Lists the kinds of association an address can belong to, read and written to JSON through
 * DefaultUnknownEnumConvert.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum AssociationsType
    {
        CONSTRUCTION,
        HOUSING_COOP,
        HOUSING_OFFICE,
        PRIVATE_SECTOR_COOP,
        GARAGE_COOP
    }
}
