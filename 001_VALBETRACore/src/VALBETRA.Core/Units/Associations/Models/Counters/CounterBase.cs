/*
 * Holds the meter fields shared by Counter and CounterConsumption, which only add indication data
 * on top. Newtonsoft.Json maps each field from JSON.
 */
using System;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class CounterBase
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("number")]
        public string Number { get; set; }
        /// <summary>
        /// Direct is nullable and DirectSwitchRequest is not. Only Direct can show that the payload
        /// gave no value; DirectSwitchRequest falls back to false.
        /// </summary>
        [JsonProperty("direct")]
        public bool? Direct { get; set; }
        [JsonProperty("directSwitchRequest")]
        public bool DirectSwitchRequest { get; set; }
        [JsonProperty("owner")]
        public CounterOwnerType Owner { get; set; }
        [JsonProperty("type")]
        public UtilityType Type { get; set; }
        [JsonProperty("zones")]
        public int Zones { get; set; }
        [JsonProperty("dateSealed")]
        public DateTime? DateSealed { get; set; }
        [JsonProperty("dateAudit")]
        public DateTime? DateAudit { get; set; }
        /// <summary>
        /// Unlike the two optional dates above, a missing initialIndicationPeriod leaves
        /// DateTime.MinValue here.
        /// </summary>
        [JsonProperty("initialIndicationPeriod")]
        public DateTime InitialIndicationPeriod { get; set; }
        [JsonProperty("unit")]
        public ResourceUnit Unit { get; set; }
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }
    }
}
