/*
 * Short form of a meeting, read from JSON and exposed through IPublicationData. It holds id,
 * place, status, two dates, association and type.
 */
using System;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Publications.Models.Interfaces;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class SimpleMeeting : IPublicationData
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("place")]
        public string Place { get; set; }

        [JsonProperty("status")]
        public MeetingStatus Status { get; set; }

        /// <summary>
        /// StartDate and Date come from separate keys, "startDate" and "date".
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("association")]
        public MeetingAssociation Association { get; set; }

        [JsonProperty("type")]
        public MeetingType Type { get; set; }
    }
}
