/*
 * Kinds of property an apartment can be, read from JSON through DefaultUnknownEnumConvert, like
 * ApartmentStatus.
 */
using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ApartmentType
    {
        APARTMENT,
        COMMERCIAL,
        GARAGE,
        STORAGE,
        PARKING_PLACE,
        PRIVATE_BUILDING,
        OTHER
    }
}
