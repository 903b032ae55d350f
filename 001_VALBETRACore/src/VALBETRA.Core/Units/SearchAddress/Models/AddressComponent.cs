using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.Models
{
    /// <summary>
    /// One part of a geocoded address (street number, route, locality...).
    /// </summary>
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }
}
