using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.UserAddresses
{
    /// <summary>
    /// A card of the associations tab: an association the user belongs to, or an address the user asked to add.
    /// </summary>
    public class Card
    {
        [JsonProperty(PropertyName = "association")]
        public Association Association { get; set; }

        [JsonProperty(PropertyName = "address")]
        public RequestedAddress Address { get; set; }
    }
}
