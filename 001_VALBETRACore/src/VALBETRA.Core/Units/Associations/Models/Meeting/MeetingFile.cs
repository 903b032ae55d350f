/*
 * JSON model of a file attached to a meeting, pairing its own id and name with a Document payload
 * and a MeetingFileType read from "type".
 */
using Newtonsoft.Json;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.Documents;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingFile
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("file")]
        public Document File { get; set; }
        [JsonProperty("type")]
        public MeetingFileType Type { get; set; }
    }
}
