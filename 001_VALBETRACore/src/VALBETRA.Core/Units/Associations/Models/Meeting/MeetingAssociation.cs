/*
 * JSON model of the association a meeting belongs to, holding id, name, logo and address strings
 * and an AssociationsType read from the "type" key.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingAssociation
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("logo")]
        public string Logo { get; set; }
        [JsonProperty("address")]
        public string Address { get; set; }
        [JsonProperty("type")]
        public AssociationsType AssociationType { get; set; }
    }
}
