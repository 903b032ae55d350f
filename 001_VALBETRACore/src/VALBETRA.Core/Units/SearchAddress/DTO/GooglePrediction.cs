using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.DTO
{
    /// <summary>
    /// An address that the place search offers for the typed text.
    /// </summary>
    public class GooglePrediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
