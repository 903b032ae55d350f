using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.UserAddresses
{
    /// <summary>
    /// An address the user asked to add, whose association is not connected yet.
    /// </summary>
    public class RequestedAddress
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }
    }
}
