using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums
{
    /// <summary>
    /// The state of a user's link to an apartment; an unknown value reads as the first one.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum ApartmentStatus
    {
        NotRegistered,
        PENDING,
        INVITED,
        APPROVED,
        NOT_PROVIDED
    }
}
