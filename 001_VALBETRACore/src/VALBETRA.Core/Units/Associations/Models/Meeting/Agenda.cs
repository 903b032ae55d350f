/*
 * JSON-mapped agenda item read through Newtonsoft.Json; the nullable Answer separates a missing or
 * null value from an explicit true or false.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class Agenda
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("offlineOnly")]
        public bool OfflineOnly { get; set; }
        [JsonProperty("answer")]
        public bool? Answer { get; set; }
    }
}
