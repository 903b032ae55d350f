/*
 * Carries a free-text address plus building and apartment numbers, each set by the constructor and
 * serialized under camelCase keys.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.UserAddresses
{
    public class AddAddressRequestData
    {
        [JsonProperty("address")] public string Address { get; set; }
        [JsonProperty("buildingNumber")] public string BuildingNumber { get; set; }
        [JsonProperty("apartmentNumber")] public string ApartmentNumber { get; set; }

        public AddAddressRequestData(string address, string buildingNumber, string apartmentNumber)
        {
            Address = address;
            BuildingNumber = buildingNumber;
            ApartmentNumber = apartmentNumber;
        }
    }
}
