/*
 * One building inside a profile's community entry: its address and the apartment values held
 * there, as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Users.DTO
{
    public class UserProfileBuilding
    {
        [JsonProperty("address")]
        public string Address { get; set; }
        /// <summary>
        /// Квартиры в данном здании
        /// </summary>
        [JsonProperty("apartments")]
        public List<string> Apartments { get; set; }
    }
}
