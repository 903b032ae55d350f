/*
 * Reverse-geocoding reply: the addresses found and Google's status, kept as a plain string.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.SearchAddress.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.DTO
{
    public class GoogleGeocodeResponse
    {
        [JsonProperty("results")]
        public List<GeocodeResult> Results { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
