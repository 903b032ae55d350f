/*
 * Place autocomplete reply: the offered predictions and Google's status as a string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.DTO
{
    public class GoogleSearchResponse
    {
        [JsonProperty("predictions")]
        public List<GooglePrediction> Predictions { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
