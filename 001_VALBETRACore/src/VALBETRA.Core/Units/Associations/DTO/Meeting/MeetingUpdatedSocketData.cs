/*
 * Pairs a meeting id and a participant id under the JSON keys meetingId and participantId.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class MeetingUpdatedSocketData
    {
        [JsonProperty("meetingId")]
        public string MeetingId { get; set; }
        [JsonProperty("participantId")]
        public string ParticipantId { get; set; }
    }
}
