/*
 * An apartment as a meeting participant, read from JSON. It holds id, type, name, three area
 * figures, floor, room and resident counts, number, Pan and the owner share.
 */
using System;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingParticipantApartment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public ApartmentType Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The three area figures are floats, while the counts below are ints.
        /// </summary>
        [JsonProperty("size")]
        public float Size { get; set; }

        [JsonProperty("livingSize")]
        public float LivingSize { get; set; }

        [JsonProperty("heatingSize")]
        public float HeatingSize { get; set; }

        [JsonProperty("floor")]
        public int Floor { get; set; }

        [JsonProperty("rooms")]
        public int Rooms { get; set; }

        [JsonProperty("living")]
        public int Living { get; set; }

        [JsonProperty("registered")]
        public int Registered { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("pan")]
        public string Pan { get; set; }

        /// <summary>
        /// The owner share is held as a nested object.
        /// </summary>
        [JsonProperty("owner")]
        public MeetingParticipantOwner Owner { get; set; }
    }
}
